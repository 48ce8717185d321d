/*
 * Contract for a course: its identity and text, its sessions, the one session selected for a user,
 * and a view link.
 */
namespace Norrotro.Moodle.Repo.Entities
{
    /// <summary>
    /// A course with its sessions (Moodle groups)
    /// </summary>
    public interface ICourse
    {
        int Id { get; set; }
        string IdNumber { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        /// <summary>
        /// Nothing here keeps HasSessions in step with Sessions.
        /// </summary>
        bool HasSessions { get; set; }
        ISession[] Sessions { get; set; }
        bool HasSelectedSession { get; set; }
        ISession SelectedSession { get; set; }
        string ViewCourseUrl { get; set; }
    }
}
