// Stand-in for Android.App of Mono.Android: activities with a lifecycle the host drives through Instrumentation,
// the application, services, dialogs and notifications kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public string TaskAffinity { get; set; }
		public bool ExcludeFromRecents { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public string Name { get; set; }
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Name { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
	}

	public class Application : ContextWrapper
	{
		/// <summary>Stand-in: the package name and version the manifest would give; the version is read from the manifest beside the app.</summary>
		public static string PackageNameValue { get; set; } = "com.wellavik.androidui";
		public static string VersionName { get; set; } = System.IO.File.Exists(Manifest) ? System.Xml.Linq.XDocument.Load(Manifest).Root.Attribute(System.Xml.Linq.XNamespace.Get("http://schemas.android.com/apk/res/android") + "versionName")?.Value : null;
		static string Manifest => System.IO.Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
		/// <summary>Stand-in: the folder that Context.FilesDir gives (the app's private files).</summary>
		public static string FilesDirectory { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "files");

		public static Context Context { get; private set; }

		public Application() { Context = this; }
		public Application(IntPtr javaReference, JniHandleOwnership transfer) { Context = this; }

		public virtual void OnCreate() { }
		public virtual void OnTerminate() { }
	}

	public class Activity : ContextThemeWrapper
	{
		LayoutInflater _Inflater;
		IWindowManager _WindowManager;
		internal Activity _Caller;
		internal int _RequestCode = -1;
		internal Result _ResultCode = Result.Canceled;
		internal Intent _ResultData;
		internal bool _Created, _Resumed, _Destroyed;

		public Intent Intent { get; set; }
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed => _Destroyed;
		public ScreenOrientation RequestedOrientation { get; set; }
		public View ContentView { get; private set; }
		public Activity Parent => null;
		public virtual LayoutInflater LayoutInflater => _Inflater ??= (LayoutInflater)GetSystemService(LayoutInflaterService);
		public virtual IWindowManager WindowManager => _WindowManager ??= (IWindowManager)GetSystemService(WindowService);
		/// <summary>
		/// Falls back to the activity itself when no Application has been constructed in this stub;
		/// on Android this is the application context.
		/// </summary>
		public override Context ApplicationContext => Application.Context ?? this;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();

		internal void PerformCreate(Bundle state) { _Created = true; OnCreate(state); }
		internal void PerformStart() => OnStart();
		internal void PerformResume() { _Resumed = true; OnResume(); }
		internal void PerformPause() { _Resumed = false; OnPause(); }
		internal void PerformStop() => OnStop();
		internal void PerformDestroy() { _Destroyed = true; OnDestroy(); }
		internal void PerformSaveInstanceState(Bundle outState) => OnSaveInstanceState(outState);
		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
		internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
		internal bool IsResumed => _Resumed;

		public void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));
		public virtual void SetContentView(View view) { ContentView = view; }
		public View FindViewById(int id) => ContentView?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

		/// <summary>
		/// Always true in this stub and allowed after SetContentView, whereas Android throws
		/// AndroidRuntimeException once content has been added.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures featureId) => true;
		public void SetResult(Result resultCode) { _ResultCode = resultCode; _ResultData = null; }
		public void SetResult(Result resultCode, Intent data) { _ResultCode = resultCode; _ResultData = data; }
		public virtual void StartActivityForResult(Intent intent, int requestCode) => Instrumentation.Instance.ExecStartActivity(this, intent, requestCode);
		public virtual void Finish() => Instrumentation.Instance.Finish(this);
		/// <summary>
		/// Always posts in this stub, so the action waits for pending messages to run; Android runs
		/// it at once when called on the UI thread.
		/// </summary>
		public void RunOnUiThread(Action action) => new Handler(Looper.MainLooper).Post(action);
		public bool ShouldShowRequestPermissionRationale(string permission) => false;

		/// <summary>No content provider holds media on the stand-in: the query finds nothing.</summary>
		public ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
	}

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual void OnDestroy() { }
		public abstract IBinder OnBind(Intent intent);
	}

	public abstract class IntentService : Service
	{
		protected IntentService() { }
		protected IntentService(string name) { }
		protected abstract void OnHandleIntent(Intent intent);
		internal void PerformHandleIntent(Intent intent) => OnHandleIntent(intent);
		public override IBinder OnBind(Intent intent) => null;
	}

	/// <summary>Runs activities and services for the host: start, lifecycle calls, back stack, results, broadcasts.</summary>
	public class Instrumentation : Java.Lang.Object
	{
		public static Instrumentation Instance { get; } = new Instrumentation();

		readonly List<Activity> _Activities = new List<Activity>();
		readonly Dictionary<Type, Service> _Services = new Dictionary<Type, Service>();

		/// <summary>Stand-in: intents that named no class of this app (views, camera, store), newest last.</summary>
		public List<Intent> ExternalIntents { get; } = new List<Intent>();
		/// <summary>Stand-in camera: while set, an image capture is answered with a copy of this file at the intent's output (and Camera.Open sees it).</summary>
		public string CameraPhoto { get; set; }
		/// <summary>Stand-in camera: while set, a video capture is answered with a copy of this file, under a content Uri.</summary>
		public string CameraVideo { get; set; }
		public IReadOnlyList<Activity> Activities => _Activities.ToList();
		public Activity CurrentActivity => _Activities.LastOrDefault();
		public IEnumerable<Service> RunningServices => _Services.Values.ToList();

		public void CallApplicationOnCreate(Application app) => app.OnCreate();
		public void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.PerformCreate(icicle);
		public void CallActivityOnStart(Activity activity) => activity.PerformStart();
		public void CallActivityOnResume(Activity activity) => activity.PerformResume();
		public void CallActivityOnPause(Activity activity) => activity.PerformPause();
		public void CallActivityOnStop(Activity activity) => activity.PerformStop();
		public void CallActivityOnDestroy(Activity activity) => activity.PerformDestroy();
		public void CallActivityOnSaveInstanceState(Activity activity, Bundle outState) => activity.PerformSaveInstanceState(outState);

		/// <summary>Creates the activity of the intent, puts it on top and runs create/start/resume at once.</summary>
		public Activity StartActivitySync(Intent intent, Bundle savedState = null)
		{
			var top = CurrentActivity;
			if ((intent.Flags & ActivityFlags.ClearTop) != 0)
			{
				var existing = _Activities.LastOrDefault(a => a.GetType() == intent.ComponentType);
				if (existing != null)
				{
					foreach (var above in _Activities.Skip(_Activities.IndexOf(existing) + 1).Reverse().ToList())
					{
						Remove(above);
					}
					// With ClearTop alone, this stub keeps the existing instance and calls
					// OnNewIntent. Android finishes and recreates it unless SingleTop is also set
					// or the launch mode is singleTop.
					existing.Intent = intent;
					existing.PerformNewIntent(intent);
					if (!existing.IsResumed)
					{
						existing.PerformResume();
					}
					return existing;
				}
			}
			if (top != null && top.IsResumed)
			{
				// The covered activity is only paused in this stub; Android also stops it once the
				// new activity covers it.
				top.PerformPause();
			}
			var activity = (Activity)System.Activator.CreateInstance(intent.ComponentType);
			activity.Intent = intent;
			_Activities.Add(activity);
			activity.PerformCreate(savedState);
			// OnStart runs here even when OnCreate called Finish, whereas Android then skips
			// OnStart and OnResume and goes straight to OnDestroy.
			activity.PerformStart();
			if (!activity.IsFinishing)
			{
				activity.PerformResume();
			}
			return activity;
		}

		internal void ExecStartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
			{
				// An intent that no activity resolves is only recorded here, whereas Android's
				// StartActivity throws ActivityNotFoundException.
				ExternalIntents.Add(intent);
				if (from is Activity caller && from.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).Count > 0)
				{
					new Handler(Looper.MainLooper).Post(() => Capture(caller, intent, requestCode));
				}
				return;
			}
			new Handler(Looper.MainLooper).Post(() =>
			{
				var activity = StartActivitySync(intent);
				activity._Caller = from as Activity;
				activity._RequestCode = requestCode;
			});
		}

		/// <summary>
		/// The camera app comes to the front (the caller pauses) and returns Ok: a photo written to the
		/// intent's output, or a video recorded with its content Uri as the result's data.
		/// </summary>
		void Capture(Activity caller, Intent intent, int requestCode)
		{
			if (caller.IsResumed)
			{
				caller.PerformPause();
			}
			var output = (intent.Extras?.Get(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri)?.Path;
			output = output == null ? null : System.Uri.UnescapeDataString(output.StartsWith("/root/") ? output.Substring(5) : output);
			var video = intent.Action == Android.Provider.MediaStore.ActionVideoCapture ? new Intent().SetData(caller.ContentResolver.InsertVideo(CameraVideo)) : null;
			if (output != null && video == null)
			{
				System.IO.File.Copy(CameraPhoto, output, true);
			}
			// Without an output Uri, an image capture ends Canceled in this stub; the Android
			// camera then returns Ok with a small bitmap in the data extra.
			caller.PerformActivityResult(requestCode, output == null && video == null ? Result.Canceled : Result.Ok, video);
			if (!caller.IsFinishing)
			{
				caller.PerformResume();
			}
		}

		/// <summary>
		/// Runs the posted messages, then measures and lays out the current activity's views at the display's
		/// size, as frames do until no view asks for layout (a few at most).
		/// </summary>
		public void WaitForIdleSync()
		{
			Looper.MainLooper.RunPendingMessages();
			var activity = CurrentActivity;
			var root = activity?.ContentView;
			for (int frame = 0; root != null && frame < 5 && (frame == 0 || root.IsLayoutRequested); frame++)
			{
				var display = activity.WindowManager.DefaultDisplay;
				root.Measure(View.MeasureSpec.MakeMeasureSpec(display.Width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(display.Height, MeasureSpecMode.Exactly));
				root.Layout(0, 0, display.Width, display.Height);
				Looper.MainLooper.RunPendingMessages();
			}
		}

		internal void Finish(Activity activity)
		{
			if (activity.IsFinishing)
			{
				return;
			}
			activity.IsFinishing = true;
			new Handler(Looper.MainLooper).Post(() => Remove(activity));
		}

		void Remove(Activity activity)
		{
			activity.IsFinishing = true;
			bool wasTop = CurrentActivity == activity;
			if (activity.IsResumed)
			{
				activity.PerformPause();
			}
			activity.PerformStop();
			activity.PerformDestroy();
			_Activities.Remove(activity);
			if (activity._Caller != null && activity._RequestCode >= 0 && _Activities.Contains(activity._Caller))
			{
				activity._Caller.PerformActivityResult(activity._RequestCode, activity._ResultCode, activity._ResultData);
			}
			var top = CurrentActivity;
			if (wasTop && top != null && !top.IsResumed && !top.IsFinishing)
			{
				top.PerformResume();
			}
		}

		internal ComponentName StartService(Context from, Intent intent)
		{
			if (intent.ComponentType == null)
			{
				return null;
			}
			if (!_Services.TryGetValue(intent.ComponentType, out var service))
			{
				service = (Service)System.Activator.CreateInstance(intent.ComponentType);
				_Services[intent.ComponentType] = service;
				service.OnCreate();
			}
			(service as IntentService)?.PerformHandleIntent(intent);
			return new ComponentName(Application.PackageNameValue, intent.ComponentType.FullName);
		}

		internal bool StopService(Intent intent)
		{
			if (intent.ComponentType == null || !_Services.TryGetValue(intent.ComponentType, out var service))
			{
				return false;
			}
			_Services.Remove(intent.ComponentType);
			service.OnDestroy();
			return true;
		}

		/// <summary>
		/// In this stub a global broadcast reaches only receivers registered with
		/// LocalBroadcastManager. On Android the two are separate, and local receivers never see
		/// it.
		/// </summary>
		internal void SendBroadcast(Context from, Intent intent) =>
			AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(from).SendBroadcast(intent);
	}

	public class ActivityManager : Java.Lang.Object
	{
		public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
			Instrumentation.Instance.RunningServices.Take(maxNum)
				.Select(s => new RunningServiceInfo { Service = new ComponentName(Application.PackageNameValue, s.GetType().FullName) }).ToList();

		public class RunningServiceInfo : Java.Lang.Object
		{
			public ComponentName Service { get; set; }
		}
	}

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		static readonly List<Dialog> _Shown = new List<Dialog>();

		public Dialog(Context context) { Context = context; }

		/// <summary>Stand-in: the dialogs shown and not yet dismissed, newest last.</summary>
		public static IReadOnlyList<Dialog> ShownDialogs => _Shown.ToList();
		public Context Context { get; }
		public bool IsShowing { get; private set; }

		/// <summary>
		/// Each call adds the dialog to the list, so showing it twice lists it twice, whereas
		/// Android ignores Show on a dialog already showing.
		/// </summary>
		public virtual void Show() { IsShowing = true; _Shown.Add(this); }
		public void Dismiss() { IsShowing = false; _Shown.Remove(this); }
		public void Cancel() => Dismiss();
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<DialogButtonType, Button> _Buttons = new Dictionary<DialogButtonType, Button>();

		protected AlertDialog(Context context) : base(context) { }

		public string Title { get; private set; }
		public string Message { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public Button GetButton(int whichButton) => _Buttons.TryGetValue((DialogButtonType)whichButton, out var b) ? b : null;

		/// <summary>A press of the button dismisses the dialog, then calls the handler.</summary>
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Button(Context) { Text = text };
			button.Click += (s, e) =>
			{
				// Dismisses before the handler runs in this stub, whereas Android calls the
				// handler first and then dismisses.
				Dismiss();
				handler?.Invoke(this, new DialogClickEventArgs(whichButton));
			};
			_Buttons[(DialogButtonType)whichButton] = button;
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _Dialog;

			public Builder(Context context) { _Dialog = new AlertDialog(context); }

			public Builder SetMessage(string message) { _Dialog.Message = message; return this; }
			public Builder SetTitle(string title) { _Dialog.Title = title; return this; }
			public Builder SetCancelable(bool cancelable) { _Dialog.Cancelable = cancelable; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);
			public AlertDialog Create() => _Dialog;
			public AlertDialog Show() { _Dialog.Show(); return _Dialog; }

			Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
			{
				_Dialog.SetButton((int)which, text, handler);
				return this;
			}
		}
	}

	public class DatePickerDialog : AlertDialog
	{
		public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
		{
			DatePicker = new DatePicker(context);
			DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
			DateSet += callBack;
			// The positive button reports the picker's date, as the user's OK does.
			SetButton((int)DialogButtonType.Positive, "OK", (s, e) => DateSet?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
			SetButton((int)DialogButtonType.Negative, "Cancel", null);
		}

		public DatePicker DatePicker { get; }
		public event EventHandler<DateSetEventArgs> DateSet;

		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth)
			{
				Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth;
			}

			public int Year { get; }
			public int MonthOfYear { get; }
			public int DayOfMonth { get; }
			public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
		}
	}

	[Flags]
	public enum NotificationDefaults
	{
		Sound = 1,
		Vibrate = 2,
		Lights = 4,
		All = -1
	}

	public class Notification : Java.Lang.Object
	{
		public string ContentTitle { get; internal set; }
		public string ContentText { get; internal set; }
		public PendingIntent ContentIntent { get; internal set; }
		public bool AutoCancel { get; internal set; }
		public int SmallIcon { get; internal set; }
		public List<(int Icon, string Title, PendingIntent Intent)> Actions { get; } = new List<(int, string, PendingIntent)>();

		public class Builder : Java.Lang.Object
		{
			readonly Notification _Notification = new Notification();

			public Builder(Context context) { }

			public Builder SetContentTitle(string title) { _Notification.ContentTitle = title; return this; }
			public Builder SetContentText(string text) { _Notification.ContentText = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { _Notification.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _Notification.ContentIntent = intent; return this; }
			public Builder SetSmallIcon(int icon) { _Notification.SmallIcon = icon; return this; }
			/// <summary>
			/// Defaults and the large icon are dropped in this stub, whereas Android applies the
			/// sound, vibration, lights and the bitmap.
			/// </summary>
			public Builder SetDefaults(NotificationDefaults defaults) => this;
			public Builder SetLargeIcon(Bitmap icon) => this;
			public Builder AddAction(int icon, string title, PendingIntent intent) { _Notification.Actions.Add((icon, title, intent)); return this; }
			public Notification Build() => _Notification;
			public Notification Notification => _Notification;
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();
		readonly Dictionary<int, Notification> _Active = new Dictionary<int, Notification>();

		/// <summary>Stand-in: the notifications posted and not cancelled, by id.</summary>
		public IReadOnlyDictionary<int, Notification> ActiveNotifications { get { lock (_Active) { return new Dictionary<int, Notification>(_Active); } } }

		/// <summary>Stand-in: the user has not turned the app's notifications off.</summary>
		public bool AreNotificationsEnabled() => true;
		/// <summary>
		/// Stored whatever its channel in this stub, whereas from Android 8.0 a notification
		/// without a valid channel is not posted.
		/// </summary>
		public void Notify(int id, Notification notification) { lock (_Active) { _Active[id] = notification; } }
		public void Cancel(int id) { lock (_Active) { _Active.Remove(id); } }
	}

	[Flags]
	public enum PendingIntentFlags
	{
		OneShot = 0x40000000,
		NoCreate = 0x20000000,
		CancelCurrent = 0x10000000,
		UpdateCurrent = 0x08000000,
		Immutable = 0x04000000
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Context context, Intent intent) { Context = context; Intent = intent; }

		public Context Context { get; }
		public Intent Intent { get; }

		/// <summary>
		/// Each call makes a new object, with requestCode and flags ignored here. Android returns
		/// one token for an equal intent and request code.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

		public void Send() => Context.StartActivity(Intent);
	}
}

namespace Android.Content
{
	public interface IDialogInterface
	{
		void Dismiss();
		void Cancel();
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024,
		KeyboardHidden = 32
	}
}

namespace Android.OS
{
	public interface IBinder
	{
	}
}
