/*
 * Holds the notification data key as a public static field that code may reassign.
 */
namespace WellaVik.Common.Constants
{
	public static class PushNotificationsConstants
	{
		public static string NotificationDataKey = "notification";
	}
}
