namespace WellaVik.UiController.Converters
{
	public static class FormatHelper
	{
		/// <summary>
		/// Local day, month and time, e.g. "05 Mar 14:30"; a UTC value is shown in local time.
		/// </summary>
		public static string ConvertToShortDateTimeWithoutYear(DateTime date)
		{
			return (date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date).ToString("dd MMM HH:mm");
		}
	}
}
