using System;

namespace WellaVik.Common.Helpers
{
    /// <summary>
    /// Class to handle converting utc time to the current user's time zone
    /// </summary>
    public static class TimeZoneHelper
    {
        /// <summary>
        /// Converts the utc to local.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public static DateTime ConvertUtcToLocal(DateTime dateTime)
        {
            // The kind is forced to Utc, so an input marked Local or Unspecified is still read as
            // universal time, e.g. 12:00 becomes 14:00 in a UTC+2 zone.
            return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), TimeZoneInfo.Local);
        }
        /// <summary>
        /// Converts the utc to local.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public static DateTime? ConvertUtcToLocal(DateTime? dateTime)
        {
            // Null passes through so optional timestamps need no check at the call site.
            if (dateTime == null)
            {
                return null;
            }
            return ConvertUtcToLocal(dateTime.Value);
        }
    }
}
