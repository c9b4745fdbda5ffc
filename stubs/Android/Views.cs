// Stand-in for Android.Views of Mono.Android: a view tree that keeps ids, visibility, enabled, selection,
// layout bounds and events; drawing does nothing and animations end at once (on the main looper).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	[Flags]
	public enum GravityFlags
	{
		NoGravity = 0,
		Left = 3,
		Right = 5,
		Top = 48,
		Bottom = 80,
		CenterVertical = 16,
		CenterHorizontal = 1,
		Center = 17,
		Start = 8388611,
		End = 8388613
	}

	public enum WindowFeatures
	{
		NoTitle = 1
	}

	public interface IViewParent
	{
		IViewParent Parent { get; }
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() { }
		public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext) { }
	}

	public class Display : Java.Lang.Object
	{
		public int Width { get; set; } = 1080;
		public int Height { get; set; } = 1920;
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	public class Outline : Java.Lang.Object
	{
		public void SetRoundRect(int left, int top, int right, int bottom, float radius) { }
		public void SetRect(int left, int top, int right, int bottom) { }
	}

	public abstract class ViewOutlineProvider : Java.Lang.Object
	{
		public abstract void GetOutline(View view, Outline outline);
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 0x40000000,
		AtMost = int.MinValue
	}

	public class View : Java.Lang.Object
	{
		public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
		static int _NextGeneratedId = 0x00010000;

		EventHandler _Click;
		EventHandler<TouchEventArgs> _Touch;
		bool _Pressed;
		int _MeasuredWidth, _MeasuredHeight;
		ViewGroup.LayoutParams _LayoutParameters;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			if (attrs != null)
			{
				var id = attrs.GetAttributeValue(AndroidNamespace, "id");
				if (id != null)
				{
					Id = ResourceTable.ResolveReference(id);
				}
				switch (attrs.GetAttributeValue(AndroidNamespace, "visibility"))
				{
					case "gone": Visibility = ViewStates.Gone; break;
					case "invisible": Visibility = ViewStates.Invisible; break;
				}
				Enabled = attrs.GetAttributeBooleanValue(AndroidNamespace, "enabled", true);
				Tag = attrs.GetAttributeValue(AndroidNamespace, "tag");
			}
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Context Context { get; }
		public Resources Resources => Context?.Resources ?? Resources.System;
		public int Id { get; set; } = -1;
		public object Tag { get; set; }
		public IViewParent Parent { get; internal set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Selected { get; set; }
		public bool Clickable { get; set; }
		public bool Focusable { get; set; } = true;
		public bool IsFocused { get; private set; }
		public int NextFocusForwardId { get; set; } = -1;
		/// <summary>
		/// In this stub a visible view with no parent counts as shown, whereas Android also needs
		/// it attached to a window.
		/// </summary>
		public bool IsShown => Visibility == ViewStates.Visible && (Parent is not View p || p.IsShown);
		public bool IsLayoutRequested { get; private set; } = true;
		public Animation Animation { get; set; }
		public ViewOutlineProvider OutlineProvider { get; set; }
		public bool ClipToOutline { get; set; }
		public float Alpha { get; set; } = 1f;
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float Elevation { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth => _MeasuredWidth;
		public int MeasuredHeight => _MeasuredHeight;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		/// <summary>
		/// Always null in this stub, even for a view in a tree, whereas Android returns the
		/// window's token once the view is attached.
		/// </summary>
		public IBinder WindowToken => null;

		public virtual bool Pressed
		{
			get => _Pressed;
			set => _Pressed = value;
		}

		public ViewGroup.LayoutParams LayoutParameters
		{
			get => _LayoutParameters;
			set { _LayoutParameters = value; RequestLayout(); }
		}

		public event EventHandler Click
		{
			add { _Click += value; Clickable = true; }
			remove { _Click -= value; }
		}

		public event EventHandler<TouchEventArgs> Touch
		{
			add => _Touch += value;
			remove => _Touch -= value;
		}

		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<LongClickEventArgs> LongClick;

		public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref _NextGeneratedId);

		public virtual View FindViewById(int id) => Id == id ? this : null;
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
		public View RootView => Parent is View p ? p.RootView : this;

		public virtual bool PerformClick()
		{
			if (_Click == null)
			{
				return false;
			}
			_Click(this, EventArgs.Empty);
			return true;
		}

		public bool PerformLongClick()
		{
			var args = new LongClickEventArgs(true);
			LongClick?.Invoke(this, args);
			return LongClick != null && args.Handled;
		}

		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && _Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				_Touch(this, args);
				if (args.Handled)
				{
					return true;
				}
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled)
			{
				return Clickable;
			}
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					Pressed = true;
					break;
				case MotionEventActions.Up:
					if (Pressed || !Clickable)
					{
						Pressed = false;
						PerformClick();
					}
					break;
				case MotionEventActions.Cancel:
					Pressed = false;
					break;
			}
			return Clickable;
		}

		public bool DispatchKeyEvent(KeyEvent e)
		{
			var args = new KeyEventArgs(false, e.KeyCode, e);
			KeyPress?.Invoke(this, args);
			return args.Handled || OnKeyEvent(e);
		}

		protected virtual bool OnKeyEvent(KeyEvent e) => false;

		public bool RequestFocus()
		{
			if (!Focusable || Visibility != ViewStates.Visible)
			{
				return false;
			}
			if (RootView.FindFocus() is View old && old != this)
			{
				old.IsFocused = false;
				old.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
			}
			IsFocused = true;
			FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			return true;
		}

		public void ClearFocus()
		{
			if (IsFocused)
			{
				IsFocused = false;
				FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
			}
		}

		public virtual View FindFocus() => IsFocused ? this : null;

		public void Invalidate() { }
		public bool WillNotDraw { get; private set; }
		public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;
		public void PostInvalidate() { }
		public virtual void RequestLayout() { IsLayoutRequested = true; (Parent as View)?.RequestLayout(); }
		public bool Post(Action action) => new Handler(Looper.MainLooper).Post(action);
		public bool PostDelayed(Action action, long delayMillis) => new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);
		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public void SetBackgroundColor(Color color) { }
		public void SetBackgroundResource(int resid) { }
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { Background = d; }
		public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);

		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

		/// <summary>
		/// The suggested minimum size is taken as 0 in this stub, whereas Android uses the view's
		/// minimum size or its background's.
		/// </summary>
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(GetDefaultSize(0, widthMeasureSpec), GetDefaultSize(0, heightMeasureSpec));

		public static int GetDefaultSize(int size, int measureSpec) =>
			MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			_MeasuredWidth = measuredWidth;
			_MeasuredHeight = measuredHeight;
		}

		/// <summary>
		/// OnSizeChanged is never called in this stub, whereas Android's layout calls it whenever
		/// the size changes.
		/// </summary>
		public void Layout(int l, int t, int r, int b)
		{
			bool changed = l != Left || t != Top || r != Right || b != Bottom;
			Left = l; Top = t; Right = r; Bottom = b;
			IsLayoutRequested = false;
			OnLayout(changed, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

		public void Draw(Canvas canvas)
		{
			OnDraw(canvas);
			DispatchDraw(canvas);
		}

		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void DispatchDraw(Canvas canvas) { }

		/// <summary>
		/// The rect is the view's whole bounds moved into root coordinates and is not clipped,
		/// whereas Android clips it to each ancestor's visible area.
		/// </summary>
		public bool GetGlobalVisibleRect(Rect r)
		{
			int x = Left, y = Top;
			for (var p = Parent as View; p != null; p = p.Parent as View)
			{
				x += p.Left - p.ScrollX;
				y += p.Top - p.ScrollY;
			}
			r.Set(x, y, x + Width, y + Height);
			return IsShown && Width > 0 && Height > 0;
		}

		/// <summary>
		/// Gives root-view coordinates without translation, whereas Android adds view transforms
		/// and the window's position on screen.
		/// </summary>
		public void GetLocationOnScreen(int[] location)
		{
			var r = new Rect();
			GetGlobalVisibleRect(r);
			location[0] = r.Left;
			location[1] = r.Top;
		}

		/// <summary>
		/// The start event fires before this returns, whereas Android starts the animation at the
		/// next draw.
		/// </summary>
		public void StartAnimation(Animation animation)
		{
			Animation = animation;
			animation.Start();
		}

		/// <summary>
		/// This does not end the animation, so the end posted by Animation.Start still fires when
		/// the main looper runs, whereas Android's clearAnimation ends a running animation at once.
		/// </summary>
		public void ClearAnimation() { Animation = null; }

		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

		public static class MeasureSpec
		{
			public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xC0000000));
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}
	}

	public abstract class ViewGroup : View, IViewParent
	{
		readonly List<View> _Children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

		IViewParent IViewParent.Parent => Parent;
		public int ChildCount => _Children.Count;
		public View GetChildAt(int index) => index >= 0 && index < _Children.Count ? _Children[index] : null;
		public int IndexOfChild(View child) => _Children.IndexOf(child);

		public void AddView(View child) => AddView(child, -1);

		public void AddView(View child, int index)
		{
			var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
			AddView(child, index, lp);
		}

		public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
		public void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			// Throws Java.Lang.RuntimeException in this stub, whereas Android throws
			// IllegalStateException with this message.
			if (child.Parent != null)
			{
				throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			}
			child.LayoutParameters = @params;
			if (index < 0 || index > _Children.Count)
			{
				_Children.Add(child);
			}
			else
			{
				_Children.Insert(index, child);
			}
			child.Parent = this;
			RequestLayout();
		}

		public virtual void RemoveView(View view)
		{
			if (_Children.Remove(view))
			{
				view.Parent = null;
				RequestLayout();
			}
		}

		public void RemoveViewAt(int index) => RemoveView(_Children[index]);

		public void RemoveAllViews()
		{
			foreach (var child in _Children.ToList())
			{
				RemoveView(child);
			}
		}

		/// <summary>
		/// Only the order changes in this stub, whereas Android's bringChildToFront also requests a
		/// layout.
		/// </summary>
		public void BringChildToFront(View child)
		{
			if (_Children.Remove(child))
			{
				_Children.Add(child);
			}
		}

		protected virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

		public override View FindViewById(int id)
		{
			if (Id == id)
			{
				return this;
			}
			foreach (var child in _Children)
			{
				var found = child.FindViewById(id);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public override View FindFocus() => IsFocused ? this : _Children.Select(c => c.FindFocus()).FirstOrDefault(f => f != null);

		/// <summary>
		/// Each event is hit-tested on its own rather than sent to the child that took the down,
		/// whereas Android keeps that touch target for the whole gesture. When the group
		/// intercepts, no cancel goes to a child.
		/// </summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (!OnInterceptTouchEvent(e))
			{
				float x = e.GetX() + ScrollX, y = e.GetY() + ScrollY;
				for (int i = _Children.Count - 1; i >= 0; i--)
				{
					var child = _Children[i];
					if (child.Visibility == ViewStates.Visible && x >= child.Left && x < child.Right && y >= child.Top && y < child.Bottom)
					{
						var copy = MotionEvent.Obtain(e);
						copy.OffsetLocation(-child.Left, -child.Top);
						if (child.DispatchTouchEvent(copy))
						{
							return true;
						}
					}
				}
			}
			return base.DispatchTouchEvent(e);
		}

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		/// <summary>
		/// Android's base ViewGroup does not measure its children, whereas this stub first measures
		/// every child that is not gone.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			foreach (var child in _Children.Where(c => c.Visibility != ViewStates.Gone))
			{
				MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
			}
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec) =>
			child.Measure(ChildSpec(parentWidthMeasureSpec, child.LayoutParameters?.Width ?? LayoutParams.MatchParent),
				ChildSpec(parentHeightMeasureSpec, child.LayoutParameters?.Height ?? LayoutParams.WrapContent));

		/// <summary>
		/// Padding and the parent's mode are not consulted in this stub. Example: under a parent
		/// spec of AtMost 500, a match_parent child gets Exactly 500, where Android's
		/// getChildMeasureSpec gives AtMost 500. Under an Unspecified parent, match_parent and
		/// wrap_content still get Exactly or AtMost here, where Android hands on Unspecified.
		/// </summary>
		static int ChildSpec(int parentSpec, int childDimension)
		{
			int size = MeasureSpec.GetSize(parentSpec);
			if (childDimension >= 0)
			{
				return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
			}
			return MeasureSpec.MakeMeasureSpec(size, childDimension == LayoutParams.MatchParent ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost);
		}

		protected override abstract void OnLayout(bool changed, int l, int t, int r, int b);

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }

			public LayoutParams(Context c, IAttributeSet attrs)
			{
				Width = ParseSize(attrs?.GetAttributeValue(AndroidNamespace, "layout_width"));
				Height = ParseSize(attrs?.GetAttributeValue(AndroidNamespace, "layout_height"));
			}

			public int Width { get; set; }
			public int Height { get; set; }

			internal static int ParseSize(string value)
			{
				switch (value)
				{
					case null:
					case "wrap_content": return WrapContent;
					case "match_parent":
					case "fill_parent": return MatchParent;
				}
				// Units are dropped without conversion, so "16dp" and "16sp" both give 16, whereas
				// Android scales them by screen density.
				var digits = new string(value.TakeWhile(ch => char.IsDigit(ch) || ch == '.' || ch == '-').ToArray());
				return float.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? (int)f : WrapContent;
			}
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source)
			{
				if (source is MarginLayoutParams m)
				{
					SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
				}
			}

			public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				// Here layout_margin only fills in sides that have no margin of their own, whereas
				// Android lets layout_margin set all four sides.
				int all = ParseMargin(attrs, "layout_margin", 0);
				SetMargins(ParseMargin(attrs, "layout_marginLeft", all), ParseMargin(attrs, "layout_marginTop", all),
					ParseMargin(attrs, "layout_marginRight", all), ParseMargin(attrs, "layout_marginBottom", all));
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
			}

			static int ParseMargin(IAttributeSet attrs, string name, int defaultValue)
			{
				var value = attrs?.GetAttributeValue(AndroidNamespace, name);
				// Negative margins become 0 in this stub, whereas Android keeps them.
				return value == null ? defaultValue : Math.Max(0, ParseSize(value));
			}
		}
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		Outside = 4,
		PointerDown = 5,
		PointerUp = 6,
		Pointer1Up = 6,
		Pointer2Down = 261,
		Pointer2Up = 262,
		Pointer3Down = 517,
		Pointer3Up = 518,
		Mask = 255
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		float _X, _Y;

		MotionEvent() { }

		public MotionEventActions Action { get; set; }
		public MotionEventActions ActionMasked => (MotionEventActions)((int)Action & 0xFF);
		public int PointerCount { get; private set; } = 1;
		public float RawX { get; private set; }
		public float RawY { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }

		public float GetX() => _X;
		public float GetY() => _Y;
		/// <summary>
		/// Every pointer index gives the one stored position, whereas Android throws for an index
		/// out of range.
		/// </summary>
		public float GetX(int pointerIndex) => _X;
		public float GetY(int pointerIndex) => _Y;
		public float GetRawX() => RawX;
		public float GetRawY() => RawY;
		public void OffsetLocation(float deltaX, float deltaY) { _X += deltaX; _Y += deltaY; }
		public void SetLocation(float x, float y) { _X = x; _Y = y; }
		public void Recycle() { }

		/// <summary>
		/// metaState is dropped in this stub.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) =>
			new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, _X = x, _Y = y, RawX = x, RawY = y };

		public static MotionEvent Obtain(MotionEvent other) =>
			new MotionEvent { DownTime = other.DownTime, EventTime = other.EventTime, Action = other.Action, _X = other._X, _Y = other._Y, RawX = other.RawX, RawY = other.RawY, PointerCount = other.PointerCount };
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1
	}

	public enum Keycode
	{
		Unknown = 0,
		Back = 4,
		Del = 67,
		Enter = 66,
		Tab = 61,
		Space = 62
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public class ScaleGestureDetector : Java.Lang.Object
	{
		readonly IOnScaleGestureListener _Listener;

		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { _Listener = listener; }

		public float ScaleFactor { get; private set; } = 1f;
		public bool IsInProgress { get; private set; }

		/// <summary>No second finger exists on the stand-in, so no scale gesture starts.</summary>
		public bool OnTouchEvent(MotionEvent e) => true;

		public interface IOnScaleGestureListener
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public virtual bool OnScale(ScaleGestureDetector detector) => false;
			public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
			public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
		}

		public class ScaleEventArgs : EventArgs
		{
			public ScaleEventArgs(bool handled, ScaleGestureDetector detector) { Handled = handled; Detector = detector; }
			public bool Handled { get; set; }
			public ScaleGestureDetector Detector { get; }
		}

		public class ScaleBeginEventArgs : EventArgs
		{
			public ScaleBeginEventArgs(bool handled, ScaleGestureDetector detector) { Handled = handled; Detector = detector; }
			public bool Handled { get; set; }
			public ScaleGestureDetector Detector { get; }
		}

		public class ScaleEndEventArgs : EventArgs
		{
			public ScaleEndEventArgs(ScaleGestureDetector detector) { Detector = detector; }
			public ScaleGestureDetector Detector { get; }
		}
	}
}

namespace Android.Views.Animations
{
	public abstract class Animation : Java.Lang.Object
	{
		public long Duration { get; set; }
		public bool FillAfter { get; set; }
		public bool FillEnabled { get; set; }
		public long StartOffset { get; set; }
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

		/// <summary>Starts and ends at once: the end is posted to the main looper.</summary>
		public void Start()
		{
			HasStarted = true;
			HasEnded = false;
			AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			new Handler(Looper.MainLooper).Post(() =>
			{
				if (!HasEnded)
				{
					HasEnded = true;
					AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
				}
			});
		}

		/// <summary>
		/// Sets HasEnded without raising AnimationEnd, which also keeps the end posted by Start
		/// from firing, whereas Android's cancel of a running animation fires the end listener.
		/// </summary>
		public void Cancel() => HasEnded = true;
		public void Reset() { HasStarted = false; HasEnded = false; }

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationRepeatEventArgs : EventArgs
		{
			public AnimationRepeatEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
	}

	public class AlphaAnimation : Animation
	{
		public AlphaAnimation(float fromAlpha, float toAlpha) { }
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum ImeAction
	{
		ImeNull = 0,
		None = 1,
		Go = 2,
		Search = 3,
		Send = 4,
		Next = 5,
		Done = 6,
		Previous = 7
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0,
		ImplicitOnly = 1,
		NotAlways = 2
	}

	[Flags]
	public enum ShowFlags
	{
		Implicit = 1,
		Forced = 2
	}

	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => true;
		public bool ShowSoftInput(View view, ShowFlags flags) => true;
	}
}
