/*
 * Sends analytics events to Mixpanel. Init must run first: it builds a JSON object of device and
 * app properties, gets the Mixpanel instance for the app context and key, and creates the logger.
 * UpdateSuperProperties adds the current user settings to that same object. Track sends a copy of
 * the object with extra key/value pairs. A timed event starts with StartTimeEvent and ends when
 * EndTimeEvent tracks the same name. All sends run on a background thread, and failures are only
 * logged.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using WellaVik.Common.Interfaces;
using Com.Mixpanel.Android.Mpmetrics;
using Org.Json;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.Business.Logic;
using OrmTest;

namespace WellaVik.AndroidUI.Interop
{
	public class MixpanelImplementation : IMixpanelAPI
	{
		MixpanelAPI _MixpanelApi;
		/// <summary>
		/// Shared base properties; UpdateSuperProperties changes them and each Track sends a copy.
		/// </summary>
		JSONObject _MixpanelProperties;
		ILogger _Logger;


		public void Init()
		{
			var helper = new UserFeedbackHelper();

			// static props
			_MixpanelProperties = new JSONObject();
			_MixpanelProperties.Put("$os", "Android");
			_MixpanelProperties.Put("$os_version", Build.VERSION.Release);
			_MixpanelProperties.Put("$app_version", helper.GetProductVersion());
			_MixpanelProperties.Put("$build_configuration", WellaVik.AndroidUI.ConfigHelper.GetConfigName());
			_MixpanelProperties.Put("$sqlite_version", UserFeedbackLogic.GetSqLiteVersion());
			_MixpanelProperties.Put("$brand", helper.Brand);
			_MixpanelProperties.Put("$model", helper.DeviceModel);

			// init Mixpanel API
			var app = (AppImplementation)IocHelper.Get<IApp>();
			_MixpanelApi = MixpanelAPI.GetInstance(app.Context, WellaVik.Common.Constants.MixpanelApiKeys.Key);
			_Logger = LogManager.GetLogger("Mixpanel");
		}

		public void UpdateSuperProperties()
		{
			// Settings are stored as strings, and Put replaces existing keys, so each call
			// overwrites the previous values.
			_MixpanelProperties.Put("Default Priority for Full Inspection", UserSettingsLogic.Instance.DefaultPriorityForFullInspection.ToString());
			_MixpanelProperties.Put("Default Priority for Single Item", UserSettingsLogic.Instance.DefaultPriorityForSingleItem.ToString());
			_MixpanelProperties.Put("Default Priority for Unselected Items", UserSettingsLogic.Instance.DefaultPriorityForUnselectedItems.ToString());
			_MixpanelProperties.Put("Use Custom RO Keyboard", UserSettingsLogic.Instance.UseCustomRoKeyboard.ToString());
			_MixpanelProperties.Put("Show \"Recently Used\"", UserSettingsLogic.Instance.ShowRecentlyUsed.ToString());
			_MixpanelProperties.Put("Customize Notifications for Each Upload", UserSettingsLogic.Instance.CustomizeNotificationsForEachUpload.ToString());
			_MixpanelProperties.Put("Use Manufacturer Form if Available", UserSettingsLogic.Instance.UseManufacturerFormIfAvailable.ToString());
		}

		public void Track(string theEvent, params string[] props)
		{
			// Serialising and reparsing gives a separate copy, so per-event pairs never leak into
			// the shared properties.
			JSONObject finalProps = new JSONObject(_MixpanelProperties.ToString());
			if ((props != null) && (props.Length >= 2))
			{
				// Reads props as key/value pairs. ["Screen","Home","Mode"] adds only Screen=Home,
				// a trailing odd key is dropped, and a repeated key keeps its last value.
				for (int i = 0; i + 1 < props.Length; i += 2)
				{
					var key = props[i];
					var value = props[i + 1];
					finalProps.Put(key, value);
				}
			}
			DoMixpanelAction(() =>
			{
				_MixpanelApi.Track(theEvent, finalProps);
			});
		}

		public void StartTimeEvent(string theEvent)
		{
			DoMixpanelAction(() =>
			{
				_MixpanelApi.TimeEvent(theEvent);
			});
		}

		public void EndTimeEvent(string theEvent)
		{
			DoMixpanelAction(() =>
			{
				// A plain Track with the same name ends the timer, and Mixpanel adds the elapsed
				// time since TimeEvent to this event.
				_MixpanelApi.Track(theEvent);
			});
		}

		/// <summary>
		/// Looks up the runner on every call and logs any exception's type and message instead of
		/// letting it escape the background thread.
		/// </summary>
		private void DoMixpanelAction(System.Action action)
		{
			IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(() =>
			{
				try
				{
					action?.Invoke();
				}
				catch (Exception ex)
				{
					_Logger.Warn("Unable to send event: {0}: {1}", ex.GetType(), ex.Message);
				}
			});
		}
	}
}
