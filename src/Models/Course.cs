/*
 * Holds a course as exposed through ICourse: its identifiers, name and description, the sessions
 * it offers, the selected session, and a link for viewing it.
 */
using Norrotro.Moodle.Repo.Entities;

namespace Norrotro.Moodle.Repo.Http.Models
{
    public class Course : ICourse
    {
        public int Id { get; set; }
        public string IdNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool HasSessions { get; set; }
        public ISession[] Sessions { get; set; }
        public bool HasSelectedSession { get; set; }
        public ISession SelectedSession { get; set; }
        public string ViewCourseUrl { get; set; }
    }
}
