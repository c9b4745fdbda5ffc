/*
 * Builds and posts local notifications that open HostActivity at a chosen screen.
 * ShowNotificationImpl picks an intent builder by targetForm and wraps it in a PendingIntent keyed
 * by a counter-based id. It builds the notification by API level: the compat builder below 11, the
 * platform builder otherwise, a white small icon from 21, and Dismiss and Take Action buttons from
 * 16. The instance method ShowNotification runs the same work on the UI thread.
 * DismissNotificationActivity is started by the Dismiss button, cancels the id from its extra and
 * finishes at once.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Business.ApplicationState;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using OrmTest;


namespace WellaVik.AndroidUI.Interop
{
	public class PushNotifierImplementation : IPushNotifier
	{
		const int NOTIFY_ID = 4097;
		/// <summary>
		/// Extra key that holds the target form name in every intent built here.
		/// </summary>
		public const string TARGET_SCREEN_KEY = "TargetScreen";
		Context _Context;

		public PushNotifierImplementation(Context context)
		{
			_Context = context;
		}

		/// <summary>
		/// Copies targetForm and each additional parameter into string extras; with null parameters
		/// only the target screen is set.
		/// </summary>
		private static Intent CreateIntentForInspectionTab(Context context, string title, string message, string targetForm, IDictionary<string, string> additionalParameters)
		{
			Intent nextActivity = new Intent(context, typeof(HostActivity));

			nextActivity.PutExtra(TARGET_SCREEN_KEY, targetForm);

			if (additionalParameters != null)
			{
				foreach (var parameter in additionalParameters)
				{
					nextActivity.PutExtra(parameter.Key, parameter.Value);
				}
			}

			return nextActivity;
		}

		/// <summary>
		/// Parameters must not be null, and a non-numeric InspectionID makes int.Parse throw, which
		/// escapes ShowNotificationImpl. From CreateNotification only InspectionRoNumber is
		/// present, so InspectionId stays 0.
		/// </summary>
		private static Intent CreateIntentForHistoryInspectionDetails(Context context, string title, string message, string targetForm, IDictionary<string, string> additionalParameters)
		{
			// 1) InspectionId
			string inspectionIdStr = null;
			var inspectionID = 0;
			if (additionalParameters.TryGetValue("InspectionID", out inspectionIdStr))
			{
				inspectionID = int.Parse(inspectionIdStr);
			}

			// 2) InspectionRoNumber
			string inspectionRoNumber = null;
			additionalParameters.TryGetValue("InspectionRoNumber", out inspectionRoNumber);

			// 3) Server notification
			string strShowServerNotification = null;
			additionalParameters.TryGetValue("ShowServerNotification", out strShowServerNotification);
			// Only the exact string "Yes" turns on the server notification; "yes" or a missing key
			// leaves it null.
			bool showServerNotification = (strShowServerNotification == "Yes");
			HistoryInspectionViewModel.ServerNotificationInfo serverNotification = null;
			if (showServerNotification)
			{
				serverNotification = new HistoryInspectionViewModel.ServerNotificationInfo()
				{
					NeedToShow = true,
					Title = title,
					Message = message,
				};
			}

			// Built on the application context, not on the context passed in.
			Intent nextActivity = new Intent(global::Android.App.Application.Context, typeof(HostActivity));
			nextActivity.PutExtra(TARGET_SCREEN_KEY, targetForm);
			ViewModelPresenterHelpers.SetModelCreationArgToIntent(nextActivity, new HistoryInspectionViewModel.ConstructorArg()
			{
				InspectionId = inspectionID,
				InspectionRoNumber = inspectionRoNumber,
				ServerNotification = serverNotification,
			});

			return nextActivity;
		}

		static int _UniqueNotificationId;
		/// <summary>
		/// Starts at 0, so the first notification gets id 1, and the count restarts after the
		/// process restarts.
		/// </summary>
		private static int GetUniqueNotificationId()
		{
			return ++_UniqueNotificationId;
		}

		/// <summary>
		/// targetForm must be "NewInspection" or "InspectionDetails"; any other value leaves
		/// nextActivity null and no notification is posted.
		/// </summary>
		public static void ShowNotificationImpl(Context context, string title, string message, string targetForm, IDictionary<string, string> additionalParameters)
		{
			var iconResource = 0;
			iconResource = Resource.Drawable.cm_icon;


			// The same drawable is decoded as the large icon and used as the small icon on older
			// versions.
			global::Android.Graphics.Bitmap bitmap = BitmapFactory.DecodeResource(context.Resources, iconResource);
			var smallIcon = iconResource;

			Intent nextActivity = null;
			if (targetForm == "NewInspection")
			{
				nextActivity = CreateIntentForInspectionTab(context, title, message, targetForm, additionalParameters);
			}
			else if (targetForm == "InspectionDetails")
			{
				nextActivity = CreateIntentForHistoryInspectionDetails(context, title, message, targetForm, additionalParameters);
			}
			if (nextActivity == null)
			{
				return;
			}
			// If HostActivity is already on top it is reused, and any activities above an existing
			// instance are cleared.
			nextActivity.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);

			var notificationId = GetUniqueNotificationId();

			// The notification id is the request code, so each notification keeps its own
			// PendingIntent and opens its own extras.
			PendingIntent pendingIntent = PendingIntent.GetActivity(context, notificationId, nextActivity, PendingIntentFlags.UpdateCurrent);

			Notification notification;

			// Below API 11 the compat builder is used, with no sound, vibration or action buttons.
			if ((int)Build.VERSION.SdkInt < 11)
			{
				// Code for Android API 10 or lower.
				NotificationCompat.Builder builder = new NotificationCompat.Builder(context)
				  .SetContentText(message)
				  .SetAutoCancel(true)
				  .SetContentIntent(pendingIntent)
				  .SetSmallIcon(smallIcon)
				  .SetLargeIcon(bitmap);

				if (!string.IsNullOrEmpty(title))
				{
					builder.SetContentTitle(title);
				}

				notification = builder.Notification;

			}
			else
			{
				// Code for Android API 11 or later.
				if ((int)Build.VERSION.SdkInt >= 21)
				{
					// From API 21 a white small icon replaces the coloured one.
					smallIcon = Resource.Drawable.cm_icon_white;
				}

				var builder = new Notification.Builder(context)
				  .SetContentText(message)
				  .SetAutoCancel(true)
				  .SetContentIntent(pendingIntent)
				  .SetSmallIcon(smallIcon)
				  .SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate)
				  .SetLargeIcon(bitmap);


				// From API 16 two buttons are added. Dismiss has its own PendingIntent for the
				// dismiss activity, and Take Action reuses the content intent.
				if ((int)Build.VERSION.SdkInt >= 16)
				{
					var dismissIntent = DismissNotificationActivity.GetDismissIntent(notificationId, context);
					builder.AddAction(Resource.Drawable.cm_dismiss, CmMessages.PushNotification.DismissButton, dismissIntent);
					builder.AddAction(Resource.Drawable.cm_take_action, CmMessages.PushNotification.Android.TakeActionButton, pendingIntent);
				}

				if (!string.IsNullOrEmpty(title))
				{
					builder.SetContentTitle(title);
				}

				notification = builder.Notification;
			}
			// A failure to post is swallowed, so the caller cannot tell whether the notification
			// was shown.
			try
			{
				NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
				notificationManager.Notify(notificationId, notification);
			}
			catch (System.Exception)
			{
			}

		}

		/// <summary>
		/// Runs on the UI thread with the context given to the constructor.
		/// </summary>
		public void ShowNotification(string title, string message, string targetForm, IDictionary<string, string> additionalParameters)
		{
			IocHelper.Get<IBackgroundThreadRunner>().RunOnUiThread(
				() =>
			{
				ShowNotificationImpl(_Context, title, message, targetForm, additionalParameters);
			});
		}
	}


	/// <summary>
	/// An empty task affinity and exclusion from recents keep this short-lived activity out of the
	/// app's task and the recents list.
	/// </summary>
	[Activity(Label = "", TaskAffinity = "", ExcludeFromRecents = true)]
	public class DismissNotificationActivity : Activity
	{
		public static string NOTIFICATION_ID = "NOTIFICATION_ID";

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			NotificationManager manager = (NotificationManager)GetSystemService(NotificationService);

			// A missing extra gives -1, which matches no posted id because the counter starts at
			// 1.
			manager.Cancel(Intent.GetIntExtra(NOTIFICATION_ID, -1));

			Finish();
		}

		public static PendingIntent GetDismissIntent(int notificationId, Context context)
		{
			var cancelIntent = new Intent(context, typeof(DismissNotificationActivity));
			// NewTask with ClearTask starts the activity in a fresh task of its own.
			cancelIntent.SetFlags(ActivityFlags.NewTask |
								  ActivityFlags.ClearTask);
			cancelIntent.PutExtra(DismissNotificationActivity.NOTIFICATION_ID, notificationId);

			// Uses the notification id as the request code, and CancelCurrent replaces any earlier
			// dismiss intent with that id.
			return PendingIntent.GetActivity(context, notificationId, cancelIntent, PendingIntentFlags.CancelCurrent);
		}

	}
}
