/*
 * Reads Moodle courses over HTTP as ICourse objects, and assigns users to course sessions. Each
 * method creates its own HttpHelper, gets the endpoint from ConfigHelper built from its arguments,
 * and issues a GET. For reads, each returned Moodle object goes through DataMapper.ToCourse. The
 * class has no fields, so no state is shared between calls and they can be made in any order.
 */
using Norrotro.Moodle.Repo.Entities;
using Norrotro.Moodle.Repo.Http.Lib;
using Norrotro.Moodle.Repo.Http.Models;
using Norrotro.Moodle.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrotro.Moodle.Repo.Http
{
    /// <summary>
    /// Implementation of IMoodleRepo
    /// </summary>
    public class MoodleRepo : IMoodleRepo
    {
        /// <summary>
        /// Get courses by list of course id numbers
        /// </summary>
        /// <param name="courseIdNumbers"></param>
        /// <returns></returns>
        public IList<ICourse> GetCourse(string[] courseIdNumbers)
        {
            IList<ICourse> result = new List<ICourse>();
            // A null array is rejected before any request is made, unlike an empty one.
            if (courseIdNumbers == null)
            {
                throw new ArgumentNullException(string.Format(SR.ArgumentNullException_Key, "courseIdNumberList"));
            }
            else
            {
                // An empty array skips the HTTP call entirely and returns the empty list created
                // above.
                if (courseIdNumbers.Length > 0)
                {
                    var http = new HttpHelper();
                    var endpoint = ConfigHelper.Moodle.Api.Uri.CoursesByIdNumberList.Value(courseIdNumbers.ToList());
                    MoodleGetCourse[] moodle_courses = http.DoGet<MoodleGetCourse[]>(endpoint);
                    // Results keep the order of the returned array, one ICourse per Moodle course.
                    moodle_courses.ToList().ForEach(item =>
                    {
                        result.Add(DataMapper.ToCourse(item));
                    });
                } 
            }
            return result;
        }

        /// <summary>
        /// Get user courses by user id
        /// </summary>
        /// <param name="uaUserId"></param>
        /// <returns></returns>
        public IList<ICourse> GetUserCourses(int uaUserId)
        {
            // Zero and negative ids are rejected here, before an endpoint is built.
            if (!(uaUserId > 0))
            {
                throw new ArgumentNullException(string.Format(SR.ArgumentNullException_Key, "uaUserId"));
            }
            var http = new HttpHelper();
            var endpoint = ConfigHelper.Moodle.Api.Uri.UserCoursesByUserId.Value(uaUserId);
            try
            {
                // The response is read as MoodleCourse objects, a different model from the
                // MoodleGetCourse used by GetCourse.
                MoodleCourse[] courses = http.DoGet<MoodleCourse[]>(endpoint);
                IList<ICourse> result = new List<ICourse>();
                courses.ToList().ForEach(item => result.Add(DataMapper.ToCourse(item)));
                return result;
            }
            catch (KeyNotFoundException)
            {
                // A KeyNotFoundException from the request or the mapping means no courses, so an
                // empty list is returned; any other exception is rethrown unchanged.
                return new List<ICourse>();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Assign of remove user to course session (to remove user from session, pass -1)
        /// </summary>
        /// <param name="uaUserId"></param>
        /// <param name="courseIdNumber"></param>
        /// <param name="sessionId"></param>
        public void AssignUserToCourseSession(int uaUserId, string courseIdNumber, int sessionId)
        {
            var http = new HttpHelper();
            // No argument checks are made here; all three values go straight into the endpoint,
            // and nothing from the response is read.
            var endpoint = ConfigHelper.Moodle.Api.Uri.AssignUserToSession.Value(uaUserId, courseIdNumber, sessionId); 
            http.DoGet(endpoint);
        }
    }
}
