/*
 * Gives the system clock's local time, UTC time and today's date through an interface.
 */
namespace WellaVik.Common.Other
{
	public class DateTimeProvider : IDateTimeProvider
	{
		public DateTime Now => DateTime.Now;

		public DateTime NowUtc => DateTime.UtcNow;

		public DateTime Today => DateTime.Today;
	}
}
