/*
 * Holds one course as returned by the Moodle web API, with groups and any selected group given as
 * MoodleGroup arrays and hasgroups as a nullable integer.
 */
namespace Norrotro.Moodle.Repo.Http.Models
{
    internal class MoodleCourse
    {
        public int courseid { get; set; }
        public string courseidnumber { get; set; }
        public string coursename { get; set; }
        public string coursedescription { get; set; }
        public int? hasgroups { get; set; }
        public MoodleGroup[] groups { get; set; }
        public MoodleGroup[] selectedgroup { get; set; }
    }
}
