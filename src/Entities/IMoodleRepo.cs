using System.Collections.Generic;

namespace Norrotro.Moodle.Repo.Entities
{
    /// <summary>
    /// Reads courses with their sessions and assigns users to sessions
    /// </summary>
    public interface IMoodleRepo
    {
        IList<ICourse> GetCourse(string[] courseIdNumbers);
        IList<ICourse> GetUserCourses(int uaUserId);
        void AssignUserToCourseSession(int uaUserId, string courseIdNumber, int sessionId);
    }
}
