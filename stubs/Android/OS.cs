// Stand-in for Android.OS of Mono.Android: Bundle, Build, a main-thread message queue, PowerManager.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _Values = new Dictionary<string, object>();

		public Bundle() { }
		public Bundle(Bundle other) { PutAll(other); }

		public void PutString(string key, string value) => _Values[key] = value;
		public void PutInt(string key, int value) => _Values[key] = value;
		public void PutBoolean(string key, bool value) => _Values[key] = value;
		internal void PutObject(string key, Java.Lang.Object value) => _Values[key] = value;

		public void PutAll(Bundle other)
		{
			if (other != null)
			{
				foreach (var kv in other._Values)
				{
					_Values[kv.Key] = kv.Value;
				}
			}
		}

		public void PutStringArrayList(string key, IList<string> value) => _Values[key] = new List<string>(value);
		public IList<string> GetStringArrayList(string key) => _Values.TryGetValue(key, out var v) && v is List<string> l ? new List<string>(l) : null;
		public string GetString(string key) => _Values.TryGetValue(key, out var v) ? v as string : null;
		public int GetInt(string key, int defaultValue = 0) => _Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public bool GetBoolean(string key, bool defaultValue = false) => _Values.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
		public bool ContainsKey(string key) => _Values.ContainsKey(key);
		public ICollection<string> KeySet() => new List<string>(_Values.Keys);
		public int Size() => _Values.Count;
		public bool IsEmpty => _Values.Count == 0;

		public Java.Lang.Object Get(string key)
		{
			if (!_Values.TryGetValue(key, out var v) || v == null)
			{
				return null;
			}
			// Ints and bools come back as Java.Lang.String text in this stub, whereas Android's
			// Bundle.get returns the boxed Integer or Boolean that was put.
			return v as Java.Lang.Object ?? new Java.Lang.String(v is bool b ? (b ? "true" : "false") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public enum BuildVersionCodes
	{
		Gingerbread = 9,
		IceCreamSandwich = 14,
		JellyBean = 16,
		JellyBeanMr1 = 17,
		Kitkat = 19,
		Lollipop = 21,
		M = 23,
		N = 24,
		O = 26,
		P = 28,
		Q = 29
	}

	public static class Build
	{
		public static string Manufacturer => "Stand-in";
		public static string Model => "Android stand-in";
		public static string Brand => "Stand-in";

		public static class VERSION
		{
			public static string Release => "10";
			/// <summary>
			/// Always Q (29) in this stub, where Android reports the running device's API level.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
		}
	}

	/// <summary>The UI thread's message queue. No loop runs by itself here: the host calls RunPendingMessages.</summary>
	public sealed class Looper : Java.Lang.Object
	{
		readonly List<(long Due, long Seq, Action Action)> _Queue = new List<(long, long, Action)>();
		long _Seq;
		long _Now;

		Looper() { }

		public static Looper MainLooper { get; } = new Looper();
		public static Looper MyLooper() => MainLooper;

		internal void Enqueue(Action action, long delayMillis)
		{
			lock (_Queue)
			{
				_Queue.Add((_Now + Math.Max(0, delayMillis), ++_Seq, action));
			}
		}

		/// <summary>Stand-in: runs every posted message in due order (delays pass at once), also those they post. Returns how many ran.</summary>
		public int RunPendingMessages(int max = 10000)
		{
			int count = 0;
			while (count < max)
			{
				(long Due, long Seq, Action Action) next;
				lock (_Queue)
				{
					if (_Queue.Count == 0)
					{
						break;
					}
					_Queue.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Seq.CompareTo(b.Seq));
					next = _Queue[0];
					_Queue.RemoveAt(0);
					_Now = Math.Max(_Now, next.Due);
				}
				next.Action();
				count++;
			}
			return count;
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper _Looper;

		public Handler() : this(Looper.MainLooper) { }
		public Handler(Looper looper) { _Looper = looper; }

		public bool Post(Action action) { _Looper.Enqueue(action, 0); return true; }
		public bool PostDelayed(Action action, long delayMillis) { _Looper.Enqueue(action, delayMillis); return true; }
	}

	public enum WakeLockFlags
	{
		Partial = 1,
		ScreenDim = 6,
		ScreenBright = 10,
		Full = 26
	}

	public class PowerManager : Java.Lang.Object
	{
		/// <summary>
		/// The level flags and tag are ignored in this stub, and holding the lock keeps nothing
		/// awake.
		/// </summary>
		public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

		public class WakeLock : Java.Lang.Object
		{
			public bool IsHeld { get; private set; }
			public void Acquire() => IsHeld = true;
			/// <summary>
			/// One Release clears IsHeld however many Acquire calls came before, unlike Android's
			/// wake locks, which are reference-counted by default.
			/// </summary>
			public void Release() => IsHeld = false;
		}
	}
}
