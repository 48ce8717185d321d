using System;
using System.Linq;

namespace Norrotro.Moodle.Repo.Http
{
    /// <summary>
    /// ExtensionMethods
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// ToInt32() if string is a number, else return default value
        /// </summary>
        /// <param name="val"></param>
        /// <param name="defaultVal"></param>
        /// <returns></returns>
        public static int ToInt(this string val, int defaultVal)
        {
            // Any non-numeric, null or out-of-range string yields defaultVal instead of throwing.
            if (int.TryParse(val, out int result))
                return result;
            else
                return defaultVal;
        }

        /// <summary>
        /// extension method convert long unix date time to DateTime? nullable
        /// </summary>
        /// <param name="unixTimeStamp"></param>
        /// <returns></returns>
        public static DateTime? ToDateTimeFromUnixDate(this long? unixTimeStamp)
        {
            // Zero is treated as "no date", so the epoch itself can never be returned.
            if (unixTimeStamp.HasValue && unixTimeStamp != 0 )
            {
                // Kind is Unspecified, so callers must not assume UTC or local time; 86400 becomes
                // 2 January 1970 00:00.
                DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified);
                dtDateTime = dtDateTime.AddSeconds((double)unixTimeStamp);
                return dtDateTime;
            }
            return null;
        }

        /// <summary>
        /// extension method to convert moodle flag value to boolean
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool ToBool(this int? source)
        {
            // Only exactly 1 is true; 2, -1, 0 and null are all false.
            return source.HasValue && source.Value == 1;
        }

        /// <summary>
        /// ToString method for exception aggregates all messages from inner exceptions to show
        /// </summary>
        /// <param name="ex">exception</param>
        /// <returns></returns>
        public static string ToFullDetailString(this Exception ex)
        {
            if (ex == null)
                return string.Empty;
            
            // Recurses down the inner-exception chain; a null inner ends it, so "A" over "B" gives
            // "A:::B:::".
            return ex.Message + ":::" + ex.InnerException.ToFullDetailString();
        }
    }
}
