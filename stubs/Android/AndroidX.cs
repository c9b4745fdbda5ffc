// Stand-in for the AndroidX and Android Support library bindings the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace AndroidX.Core.Content
{
	/// <summary>
	/// Any path is accepted here, whereas AndroidX throws IllegalArgumentException for a file
	/// outside the provider's configured paths.
	/// </summary>
	public class FileProvider : Java.Lang.Object
	{
		/// <summary>A content URI for the file under the given authority, as the provider's root-path mapping gives it.</summary>
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse("content://" + authority + "/root" + System.IO.Path.GetFullPath(file.Path).Replace('\\', '/'));
	}
}

namespace AndroidX.RecyclerView.Widget
{
	public class RecyclerView : ViewGroup
	{
		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>
		/// Lays out no children in this stub; in AndroidX the layout manager positions the item
		/// views.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b) { }

		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }
			public View ItemView { get; }
			public int AdapterPosition { get; internal set; } = -1;
		}
	}
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
	/// <summary>Pull to refresh: a drag down from the top of its content, let go beyond the trigger distance,
	/// sets Refreshing and raises Refresh.</summary>
	public class SwipeRefreshLayout : Android.Widget.FrameLayout
	{
		const float TriggerDistance = 120;
		float _DownY;

		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

		public bool Refreshing { get; set; }
		public event EventHandler Refresh;

		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Down)
				_DownY = e.GetY();
			else if (e.ActionMasked == MotionEventActions.Up && Enabled && !Refreshing && e.GetY() - _DownY > TriggerDistance && (GetChildAt(0)?.ScrollY ?? 0) == 0)
			{
				Refreshing = true;
				Refresh?.Invoke(this, EventArgs.Empty);
				return true;
			}
			return base.DispatchTouchEvent(e) || e.ActionMasked == MotionEventActions.Down;
		}
	}
}

namespace AndroidX.LocalBroadcastManager.Content
{
	public class LocalBroadcastManager : Java.Lang.Object
	{
		static readonly LocalBroadcastManager _Instance = new LocalBroadcastManager();
		readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> _Receivers = new List<(BroadcastReceiver, IntentFilter)>();

		public static LocalBroadcastManager GetInstance(Context context) => _Instance;

		public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (_Receivers) { _Receivers.Add((receiver, filter)); } }
		public void UnregisterReceiver(BroadcastReceiver receiver) { lock (_Receivers) { _Receivers.RemoveAll(r => r.Receiver == receiver); } }

		public bool SendBroadcast(Intent intent)
		{
			List<BroadcastReceiver> targets;
			lock (_Receivers)
			{
				// Matches on the action alone here, whereas Android's IntentFilter match also
				// checks data, type and categories.
				targets = _Receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => r.Receiver).ToList();
			}
			foreach (var receiver in targets)
			{
				new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => receiver.OnReceive(Application.Context, intent));
			}
			return targets.Count > 0;
		}
	}
}

namespace Android.Support.V4.App
{
	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification.Builder _Builder;

			public Builder(Context context) { _Builder = new Notification.Builder(context); }

			public Builder SetContentTitle(string title) { _Builder.SetContentTitle(title); return this; }
			public Builder SetContentText(string text) { _Builder.SetContentText(text); return this; }
			public Builder SetAutoCancel(bool autoCancel) { _Builder.SetAutoCancel(autoCancel); return this; }
			public Builder SetContentIntent(PendingIntent intent) { _Builder.SetContentIntent(intent); return this; }
			public Builder SetSmallIcon(int icon) { _Builder.SetSmallIcon(icon); return this; }
			/// <summary>
			/// The bitmap is dropped in this stub, unlike the support library, which shows it as
			/// the large icon.
			/// </summary>
			public Builder SetLargeIcon(Bitmap icon) => this;
			public Notification Build() => _Builder.Notification;
			public Notification Notification => _Builder.Notification;
		}
	}
}
