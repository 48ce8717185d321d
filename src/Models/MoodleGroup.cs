/*
 * Holds one group of a Moodle course as returned by the web API, with dates as nullable Unix
 * timestamps and the active flag as a nullable integer.
 */
namespace Norrotro.Moodle.Repo.Http.Models
{
    /// <summary>
    /// Models for object returned from the webapi moodle
    /// </summary>
    internal class MoodleGroup
    {
        public int? groupid { get; set; }
        
        public string groupname { get; set; }
        
        public string groupidnumber { get; set; }
        
        public string groupdescription { get; set; }
        
        /// <summary>
        /// These long? timestamps fit ToDateTimeFromUnixDate, which turns null or 0 into no date.
        /// </summary>
        public long? enrollstartdate { get; set; }

        public long? enrollenddate { get; set; }

        public long? startdate { get; set; }

        public long? enddate { get; set; }

        public int? activeflag { get; set; }

        public int? maxenrollments { get; set; }

        public string location { get; set; }
    }
}
