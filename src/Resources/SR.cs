namespace Norrotro.Moodle.Resources
{
    /// <summary>
    /// The library's message strings
    /// </summary>
    internal static class SR
    {
        /// <summary>
        /// The argument's name, used as ArgumentNullException's parameter name
        /// </summary>
        internal const string ArgumentNullException_Key = "{0}";
        internal const string UnexpectedErrorWith_P1 = "Unexpected error with {0}";
    }
}
