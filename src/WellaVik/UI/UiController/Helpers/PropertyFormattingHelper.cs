/*
 * Static formatters that turn values that may be missing into display text. Blank strings become
 * "-", and names and vehicle parts are joined with spaces, skipping empty parts. Prices and dates
 * use the en-GB culture.
 */
using System.Globalization;
using WellaVik.Common.Constants;

namespace WellaVik.UI.UiController.Helpers
{
	/// <summary>
	/// Display forms of the values that list rows show.
	/// </summary>
	public static class PropertyFormattingHelper
	{
		private const string Blank = "-";

		private static readonly CultureInfo _UkCulture = CultureInfo.GetCultureInfo("en-GB");

		public static string GetBlancableString(string value)
		{
			return string.IsNullOrWhiteSpace(value) ? Blank : value;
		}

		public static string GetFullNameString(string firstName, string lastName)
		{
			// Empty or whitespace parts are left out before joining, e.g. ("Ann", "") gives "Ann"
			// and (null, " ") gives "-".
			return GetBlancableString(string.Join(" ", new[] { firstName, lastName }.Where(x => !string.IsNullOrWhiteSpace(x))));
		}

		public static string GetVehicleDetails(string make, string model)
		{
			return GetBlancableString(string.Join(" ", new[] { make, model }.Where(x => !string.IsNullOrWhiteSpace(x))));
		}

		public static string GetVehicleCaption(string make, string model, object year)
		{
			// year may be any object; a null year, or one whose text is blank, is left out, e.g.
			// ("Ford", null, 2019) gives "Ford 2019".
			var details = string.Join(" ", new[] { make, model, year?.ToString() }.Where(x => !string.IsNullOrWhiteSpace(x)));
			return GetBlancableString(details);
		}

		public static string GetFormattedTowerLabel(string towerNumber)
		{
			return string.IsNullOrWhiteSpace(towerNumber) ? Blank : "#" + towerNumber;
		}

		public static string GetFormattedPrice(decimal? price, bool showZero)
		{
			// A null price gives an empty string, not "-". Zero also gives an empty string unless
			// showZero is set; otherwise e.g. 12.5 gives "£12.50".
			if (price == null || (price == 0 && !showZero))
			{
				return string.Empty;
			}
			return price.Value.ToString("C", _UkCulture);
		}

		public static string GetUkFormatDateString(DateTime? date)
		{
			return date?.ToString("dd/MM/yyyy", _UkCulture) ?? Blank;
		}

		public static string GetDayShortMonthString(DateTime? date)
		{
			return date?.ToString("d MMM", _UkCulture) ?? Blank;
		}

		public static string GetLastMessageTimeString(DateTime sentAt)
		{
			// Only UTC values are converted; Local and Unspecified values are taken as local
			// already. A message from today shows only the time, e.g. "2:05 PM".
			var local = sentAt.Kind == DateTimeKind.Utc ? sentAt.ToLocalTime() : sentAt;
			return local.Date == DateTime.Today ? local.ToString("h:mm tt", CultureInfo.InvariantCulture) : local.ToString(DateTimeFormats.DateAndTime, CultureInfo.InvariantCulture);
		}

		public static string GetDateHeader(DateTime date, DateTime today)
		{
			// This compares full DateTime values, so both date and today must be at midnight (e.g.
			// from .Date) to match.
			if (date == today)
			{
				return "Today";
			}
			if (date == today.AddDays(-1))
			{
				return "Yesterday";
			}
			return date.ToString("dddd, d MMMM", _UkCulture);
		}
	}
}
