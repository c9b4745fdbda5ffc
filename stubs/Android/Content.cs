// Stand-in for Android.Content (+ .PM, .Res) of Mono.Android: contexts, intents, receivers, in-memory shared preferences.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0,
		WorldReadable = 1,
		WorldWriteable = 2,
		Append = 32768
	}

	public abstract class Context : Java.Lang.Object
	{
		public const string ActivityService = "activity";
		public const string AudioService = "audio";
		public const string NotificationService = "notification";
		public const string LayoutInflaterService = "layout_inflater";
		public const string PowerService = "power";
		public const string WindowService = "window";
		public const string InputMethodService = "input_method";

		static readonly Dictionary<string, SharedPreferences> _Preferences = new Dictionary<string, SharedPreferences>();
		readonly Dictionary<string, Java.Lang.Object> _Services = new Dictionary<string, Java.Lang.Object>();
		Resources _Resources;

		public virtual Context ApplicationContext => Application.Context ?? this;
		public virtual string PackageName => Application.PackageNameValue;
		public virtual Resources Resources => _Resources ??= new Resources();
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual Java.IO.File FilesDir => new Java.IO.File(System.IO.Directory.CreateDirectory(Application.FilesDirectory).FullName);

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			lock (_Services)
			{
				if (!_Services.TryGetValue(name, out var service))
				{
					service = name switch
					{
						LayoutInflaterService => new LayoutInflater(this),
						NotificationService => NotificationManager.Instance,
						ActivityService => new ActivityManager(),
						AudioService => new Android.Media.AudioManager(),
						PowerService => new Android.OS.PowerManager(),
						WindowService => new WindowManagerImpl(),
						InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
						_ => null
					};
					_Services[name] = service;
				}
				return service;
			}
		}

		/// <summary>
		/// The mode is ignored, and values sit in a static dictionary that every context shares, so
		/// they last only as long as the process. Android keeps each named preferences file on
		/// disk.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			lock (_Preferences)
			{
				if (!_Preferences.TryGetValue(name, out var prefs))
				{
					_Preferences[name] = prefs = new SharedPreferences();
				}
				return prefs;
			}
		}

		public virtual void StartActivity(Intent intent) => Instrumentation.Instance.ExecStartActivity(this, intent, -1);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public virtual ComponentName StartService(Intent service) => Instrumentation.Instance.StartService(this, service);
		public virtual bool StopService(Intent service) => Instrumentation.Instance.StopService(service);
		public virtual void SendBroadcast(Intent intent) => Instrumentation.Instance.SendBroadcast(this, intent);

		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
	}

	/// <summary>
	/// This stub does not forward calls to the base context. Android's ContextWrapper passes each
	/// Context method on to the context it wraps.
	/// </summary>
	public class ContextWrapper : Context
	{
		Context _Base;

		public ContextWrapper() { }
		public ContextWrapper(Context baseContext) { _Base = baseContext; }

		public Context BaseContext => _Base;
		protected void AttachBaseContext(Context baseContext) { _Base = baseContext; }
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
		public string PackageName { get; }
		public string ClassName { get; }
	}

	[Flags]
	public enum ActivityFlags
	{
		ClearTop = 0x04000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTask = 0x00008000,
		NoHistory = 0x40000000
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";

		Bundle _Extras;

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		/// <summary>
		/// The context argument is ignored and only the type is kept. Android builds a
		/// ComponentName from the context's package and the class.
		/// </summary>
		public Intent(Context packageContext, Type type) { ComponentType = type; }
		public Intent(Intent other)
		{
			Action = other.Action; Data = other.Data; Type = other.Type; Flags = other.Flags; ComponentType = other.ComponentType;
			_Extras = other._Extras == null ? null : new Bundle(other._Extras);
		}

		/// <summary>The class the intent names (stand-in for its ComponentName).</summary>
		public Type ComponentType { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public Bundle Extras => _Extras == null ? null : new Bundle(_Extras);

		Bundle ExtrasForWrite => _Extras ??= new Bundle();

		public Intent PutExtra(string name, string value) { ExtrasForWrite.PutString(name, value); return this; }
		public Intent PutExtra(string name, int value) { ExtrasForWrite.PutInt(name, value); return this; }
		public Intent PutExtra(string name, bool value) { ExtrasForWrite.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, Java.Lang.Object value) { ExtrasForWrite.PutObject(name, value); return this; }
		public Intent PutExtras(Bundle extras) { ExtrasForWrite.PutAll(extras); return this; }
		public string GetStringExtra(string name) => _Extras?.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => _Extras == null ? defaultValue : _Extras.GetInt(name, defaultValue);
		public bool GetBooleanExtra(string name, bool defaultValue) => _Extras == null ? defaultValue : _Extras.GetBoolean(name, defaultValue);
		public bool HasExtra(string name) => _Extras != null && _Extras.ContainsKey(name);
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
	}

	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> _Actions = new List<string>();
		public IntentFilter() { }
		public IntentFilter(string action) { _Actions.Add(action); }
		public void AddAction(string action) => _Actions.Add(action);
		public bool HasAction(string action) => _Actions.Contains(action);
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public string Permission { get; set; }
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string[] DataSchemes { get; set; }
	}

	public interface ISharedPreferences
	{
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		bool Contains(string key);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
		void Apply();
	}

	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

		public ISharedPreferencesEditor Edit() => new Editor(this);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public bool Contains(string key) { lock (_Values) { return _Values.ContainsKey(key); } }

		/// <summary>
		/// A stored value of another type returns the default here, for example GetInt on a key
		/// that holds a string. Android throws ClassCastException in that case.
		/// </summary>
		T Get<T>(string key, T defValue)
		{
			lock (_Values)
			{
				return _Values.TryGetValue(key, out var v) && v is T t ? t : defValue;
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _Owner;
			readonly Dictionary<string, object> _Changes = new Dictionary<string, object>();

			public Editor(SharedPreferences owner) { _Owner = owner; }

			public ISharedPreferencesEditor PutBoolean(string key, bool value) { _Changes[key] = value; return this; }
			public ISharedPreferencesEditor PutString(string key, string value) { _Changes[key] = value; return this; }
			public ISharedPreferencesEditor PutInt(string key, int value) { _Changes[key] = value; return this; }
			public ISharedPreferencesEditor Remove(string key) { _Changes[key] = null; return this; }
			public void Apply() => Commit();

			/// <summary>
			/// This always returns true and writes nothing to disk. On Android, commit returns
			/// false when writing the file fails.
			/// </summary>
			public bool Commit()
			{
				lock (_Owner._Values)
				{
					foreach (var change in _Changes)
					{
						if (change.Value == null)
						{
							_Owner._Values.Remove(change.Key);
						}
						else
						{
							_Owner._Values[change.Key] = change.Value;
						}
					}
				}
				_Changes.Clear();
				return true;
			}
		}
	}

	public partial class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();
	}
}

namespace Android.Content.PM
{
	public enum PackageInfoFlags
	{
		MatchDefaultOnly = 0x00010000
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1
	}

	public enum Permission
	{
		Granted = 0,
		Denied = -1
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
	}

	public class ResolveInfo : Java.Lang.Object
	{
	}

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		/// <summary>No other app is installed on the stand-in, so no activity answers an intent; only the stand-in camera answers image capture while it holds a photo, and video capture while it holds a video.</summary>
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
			intent.Action == Android.Provider.MediaStore.ActionImageCapture && Android.App.Instrumentation.Instance.CameraPhoto != null
			|| intent.Action == Android.Provider.MediaStore.ActionVideoCapture && Android.App.Instrumentation.Instance.CameraVideo != null ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();

		/// <summary>
		/// Any package name returns an info with this app's version name and version code 1.
		/// Android throws NameNotFoundException for a package that is not installed.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags) =>
			new PackageInfo { PackageName = packageName, VersionName = Application.VersionName, VersionCode = 1 };

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, (int)flags);
	}
}

namespace Android.Content.Res
{
	public partial class Resources : Java.Lang.Object
	{
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
		public static Resources System { get; } = new Resources();

		public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ResourceTable.GetColor(id));
		public string GetString(int id) => ResourceTable.GetString(id);
		public string GetResourceEntryName(int id) => ResourceTable.GetName(id);
	}

	public class TypedArray : Java.Lang.Object
	{
		readonly List<string> _Values = new List<string>();

		internal TypedArray(IAttributeSet set, int[] attrs)
		{
			foreach (var attr in attrs)
			{
				_Values.Add(set?.GetAttributeValue(null, ResourceTable.GetName(attr)));
			}
		}

		public int IndexCount => _Values.Count(v => v != null);
		public int Length() => _Values.Count;
		public string GetString(int index) => _Values[index];
		public void Recycle() { }
	}
}
