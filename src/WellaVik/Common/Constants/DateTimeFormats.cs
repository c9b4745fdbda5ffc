/*
 * Holds a custom .NET format string; the quoted slash stays literal regardless of culture, e.g.
 * 3/05 4:07 PM.
 */
namespace WellaVik.Common.Constants
{
	public static class DateTimeFormats
	{
        public const string DateAndTime = "M'/'dd h:mm tt";
	}
}
