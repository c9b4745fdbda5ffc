/*
 * Connects the app to Google Cloud Messaging through the PushSharp client.
 * PushHandlerInitializer.Init checks device support and the manifest, sends the stored
 * registration id to PushNotificationsLogic on a background thread, and then requests registration
 * with SENDER_IDS. The broadcast receiver accepts GCM intents and passes them through its base
 * class to PushHandlerService. The service runs the app's initial setup in each callback, stores
 * new registration ids, and turns message extras into a local notification through
 * PushNotifierImplementation. TestHelpers start the service by reflection, list running services,
 * or stop the service. Most push callbacks swallow their exceptions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Business.Logic;
using WellaVik.Common.Ioc;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using Java.IO;
using PushSharp.Client;

namespace WellaVik.AndroidUI.Interop.GCM
{
	public static class TestHelpers
	{
		/// <summary>
		/// Calls PushSharp's non-public static RunIntentInService by reflection with an intent
		/// whose action is "none". Any exception is caught and only kept in a local string.
		/// </summary>
		public static void StartService(Context context)
		{
			var method = typeof(PushSharp.Client.PushHandlerServiceBase).GetMethod("RunIntentInService",
									   System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			try
			{
				var intent = new Intent(context, typeof(PushHandlerService));
				intent.SetAction("none");
				method.Invoke(null, new object[] { context, intent, typeof(PushHandlerService) });
			}
			catch (Exception ex)
			{
				var error = ex.ToString();
			}
		}

		/// <summary>
		/// Collects the class names of up to 1000 running services into a local string; the method
		/// returns nothing.
		/// </summary>
		public static void GetRunningServises(Context context)
		{
			var sb = new System.Text.StringBuilder();
			var manager = (ActivityManager)context.GetSystemService(global::Android.Content.Context.ActivityService);
			foreach (var service in manager.GetRunningServices(1000))
			{
				sb.AppendLine(service.Service.ClassName);
			}

			var runningServices = sb.ToString();
		}

		public static void StopService(Context context)
		{
			var intent = new Intent(context, typeof(PushHandlerService));
			context.StopService(intent);
		}
	}

	/// <summary>
	/// Takes only broadcasts from senders holding the C2DM SEND permission, for the receive,
	/// registration and retry actions in the app's package category.
	/// </summary>
	[BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
	[IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "@PACKAGE_NAME@" })]
	public class PushHandlerBroadcastReceiver : PushHandlerBroadcastReceiverBase<PushHandlerService>
	{
		static object _Locker = new object();
		// The same array is passed to PushClient.Register and to the service's base constructor,
		// so the two must stay in step.
		public static string[] SENDER_IDS = new string[] { "YOUR_GCM_SENDER_ID" }; // See https://developers.google.com/mobile/add
		public const string TAG = "PushSharp-GCM";
		static ILogger _Logger;

		public PushHandlerBroadcastReceiver() : base()
		{
		}

		// Created lazily under the lock and named after PushHandlerService, so all three classes
		// log under one category.
		static ILogger CurrentLogger
		{
			get
			{
				lock (_Locker)
				{
					if (_Logger == null)
					{
						_Logger = LogManager.GetLogger(nameof(PushHandlerService));
					}
					return _Logger;
				}
			}
		}

		public override void OnReceive(Context context, Intent intent)
		{   //this overriden method is just to show that we can know when the broadcast
			//receiver receives the intent by setting a breakpoint here
			var action = intent.Action;
			var type = intent.Type;
			// The base call is what passes the intent on to PushHandlerService; without it no push
			// reaches the service.
			base.OnReceive(context, intent);
		}
	}

	public static class PushHandlerInitializer
	{
		static object _Locker = new object();
		static ILogger _Logger;

		static ILogger CurrentLogger
		{
			get
			{
				lock (_Locker)
				{
					if (_Logger == null)
					{
						_Logger = LogManager.GetLogger(nameof(PushHandlerService));
					}
					return _Logger;
				}
			}
		}

		/// <summary>
		/// An InvalidOperationException from any step ends Init silently, and other exception types
		/// reach the caller.
		/// </summary>
		public static void Init(Context context)
		{
			try
			{
				PushClient.CheckDevice(context);
				PushClient.CheckManifest(context);
				// Whatever registration id is stored now is sent to SetDeviceKey before
				// registration is requested.
				var registrationId = PushClient.GetRegistrationId(context);
				// With no runner registered, Init returns before Register, so the device is not
				// registered on this call.
				if (IocHelper.Get<IBackgroundThreadRunner>() == null)
				{
					return;
				}
				IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(() =>
				{
					PushNotificationsLogic.SetDeviceKey(registrationId);
				});
				// The new id comes back later through OnRegistered, which stores it again.
				PushClient.Register(context, PushHandlerBroadcastReceiver.SENDER_IDS);
			}
			catch (InvalidOperationException)
			{
			}
		}
	}

	[Service]
	// IMPORTANT: Notice that we DO NOT specify an <intent-filter> as we do in the Broadcast receiver
	public class PushHandlerService : PushHandlerServiceBase
	{
		static object _Locker = new object();
		static ILogger _Logger;

		static ILogger CurrentLogger
		{
			get
			{
				lock (_Locker)
				{
					if (_Logger == null)
					{
						_Logger = LogManager.GetLogger(nameof(PushHandlerService));
					}
					return _Logger;
				}
			}
		}

		public PushHandlerService() : base(PushHandlerBroadcastReceiver.SENDER_IDS) { }

		/// <summary>
		/// Initial setup runs before the IoC lookup below. Any failure, including a missing runner,
		/// is swallowed, and the id is then not stored.
		/// </summary>
		protected override void OnRegistered(Context context, string registrationId)
		{   //this method will get invoked when the device gets registered
			try
			{
				Initialization.InitialSetup(context, false);
				IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(() =>
				{
					PushNotificationsLogic.SetDeviceKey(registrationId);
				});

			}
			catch (System.Exception)
			{
			}
		}

		protected override void OnUnRegistered(Context context, string registrationId)
		{
		}

		/// <summary>
		/// Reads the roNumber, title and message extras. An extra whose value is null throws on
		/// ToString, and the catch drops the whole message without a notification.
		/// </summary>
		protected override void OnMessage(Context context, Intent intent)
		{
			try
			{
				Initialization.InitialSetup(context, false);
				string roNumber = null;
				var title = "";
				var message = "";
				var extra = "";

				if (intent != null && intent.Extras != null)
				{
					foreach (string key in intent.Extras.KeySet())
					{
						string value = intent.Extras.Get(key).ToString();
						if (key == "roNumber")
						{
							roNumber = value;
						}
						else if (key == "title")
						{
							title = value;
						}
						else if (key == "message")
						{
							message = value;
						}

						extra += string.Format("{0}: {1}; ", key, value);
					}
				}

				// For example, extras title "A", message "B" and roNumber "123" give an
				// InspectionDetails notification carrying InspectionRoNumber "123".
				CreateNotification(context, title, message, roNumber);
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Runs setup first, then lets the base class decide whether the error is retried.
		/// </summary>
		protected override bool OnRecoverableError(Context context, string errorId)
		{
			Initialization.InitialSetup(context, false);
			return base.OnRecoverableError(context, errorId);
		}

		protected override void OnError(Context context, string errorId)
		{

		}

		/// <summary>
		/// A non-empty roNumber opens the inspection details screen with that number; otherwise it
		/// opens NewInspection with no parameters. Failures are swallowed.
		/// </summary>
		public static void CreateNotification(Context context, string title, string message, string roNumber)
		{
			try
			{
				if (!string.IsNullOrEmpty(roNumber))
				{
					PushNotifierImplementation.ShowNotificationImpl(context, title, message, "InspectionDetails", new Dictionary<string, string>()
					{
						{ "InspectionRoNumber", roNumber},
					});
				}
				else
				{
					PushNotifierImplementation.ShowNotificationImpl(context, title, message, "NewInspection", null);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
