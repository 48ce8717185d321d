namespace Norrotro.Moodle.Repo.Http.Models
{
    /// <summary>
    /// Stucture of error response from moodle
    /// </summary>
    public class MoodleRestCallErrorResponse
    {
        /// <summary>
        /// Property names are lower case to match the JSON field names in the error reply.
        /// </summary>
        public string exception { get; set; }
        public string errorcode { get; set; }
        public string message { get; set; }
    }
}
