/*
 * Builds a short date-and-time pattern for the current culture with the four-digit year removed
 * from the date part.
 */
using System.Globalization;

namespace WellaVik.Common.Shared.Helpers
{
    public static class StringFormatsHelper
    {
        public static string GetShortDateTimeWithoutYearPattern()
        {
            var shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var shortTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            var separator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;

            // Only "yyyy" is removed, so a culture pattern using "yy" keeps its year.
            shortDatePattern = shortDatePattern.Replace("yyyy", "");

            // For "yyyy.MM.dd" with ".", the leading "." is left and removed here, giving "MM.dd".
            // For "M/d/yyyy" the trailing "/" is removed below, giving "M/d".
            if (shortDatePattern.IndexOf(separator) == 0)
            {
                shortDatePattern = shortDatePattern.Remove(0, separator.Length);
            }
            if (shortDatePattern.LastIndexOf(separator) == shortDatePattern.Length - separator.Length)
            {
                shortDatePattern = shortDatePattern.Remove(shortDatePattern.Length - separator.Length, separator.Length);
            }

            return shortDatePattern + " " + shortTimePattern;
        }
    }
}
