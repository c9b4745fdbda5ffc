// Stand-in for Android.Widget of Mono.Android: text, image and layout views that keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		string _Text = "";
		IInputFilter[] _Filters = new IInputFilter[0];
		ICharSequence _Formatted;

		public TextView(Context context) : base(context) { }

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs != null)
			{
				_Text = ResolveText(attrs.GetAttributeValue(AndroidNamespace, "text")) ?? "";
				Hint = ResolveText(attrs.GetAttributeValue(AndroidNamespace, "hint"));
			}
		}

		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		static string ResolveText(string value) =>
			value != null && value.StartsWith("@string/") ? Android.Content.Res.ResourceTable.GetString(Android.Content.Res.ResourceTable.ResolveReference(value)) : value;

		public string Text
		{
			get => _Text;
			set => SetText(value == null ? null : new Java.Lang.String(value));
		}

		public ICharSequence TextFormatted
		{
			get => _Formatted ?? new Java.Lang.String(_Text);
			set => SetText(value);
		}

		public string Hint { get; set; }

		public ICharSequence HintFormatted
		{
			get => Hint == null ? null : new Java.Lang.String(Hint);
			set => Hint = value?.ToString();
		}

		public Color CurrentTextColor { get; private set; } = Color.Black;
		public Typeface Typeface { get; set; } = Typeface.Default;
		public float TextSize { get; set; } = 14f;
		public TextPaint Paint { get; } = new TextPaint();
		public InputTypes InputType { get; set; } = InputTypes.ClassText;
		public ImeAction ImeOptions { get; set; }
		public bool ShowSoftInputOnFocus { get; set; } = true;
		public GravityFlags Gravity { get; set; }
		public int SelectionStart { get; private set; }
		public int SelectionEnd { get; private set; }
		public int Length() => _Text.Length;

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		void SetText(ICharSequence value)
		{
			var old = _Text;
			ICharSequence text = value ?? new Java.Lang.String("");
			foreach (var filter in _Filters)
			{
				text = filter.FilterFormatted(text, 0, text.Length(), new SpannableString(""), 0, 0) ?? text;
			}
			_Formatted = text as ISpanned;
			_Text = text.ToString();
			SelectionStart = SelectionEnd = System.Math.Min(SelectionEnd, _Text.Length);
			if (old != _Text)
			{
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, _Text.Length));
				TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, old.Length, _Text.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
			}
		}

		public void SetText(string text, BufferType type) => Text = text;
		public void Append(string text) => Text = _Text + text;
		public void SetFilters(IInputFilter[] filters) => _Filters = filters ?? new IInputFilter[0];
		public IInputFilter[] GetFilters() => _Filters;
		public void SetSelection(int index) => SetSelection(index, index);

		public void SetSelection(int start, int stop)
		{
			// Android accepts a start after the stop as a reversed selection and throws Java's
			// IndexOutOfBoundsException, but this stub rejects it and throws
			// IndexOutOfRangeException.
			if (start < 0 || stop > _Text.Length || start > stop)
			{
				throw new IndexOutOfRangeException($"setSelection({start}, {stop}) out of range for length {_Text.Length}");
			}
			SelectionStart = start;
			SelectionEnd = stop;
		}

		public void SetTextColor(Color color) => CurrentTextColor = color;
		public void SetTextColor(int color) => CurrentTextColor = new Color(color);
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
		/// <summary>
		/// The unit is ignored and the size is stored as given, whereas Android converts it to
		/// pixels by that unit before storing it.
		/// </summary>
		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
		/// <summary>
		/// Empty in this stub; Android draws a shadow behind the text with these values.
		/// </summary>
		public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
		/// <summary>
		/// Empty in this stub; Android changes the colour of the hint.
		/// </summary>
		public void SetHintTextColor(Color color) { }

		/// <summary>Stand-in for the user's press of the keyboard's action key.</summary>
		public bool OnEditorAction(ImeAction actionCode)
		{
			var args = new EditorActionEventArgs(false, actionCode, null);
			EditorAction?.Invoke(this, args);
			return args.Handled;
		}

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
			Editable = 2
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public void SelectAll() => SetSelection(0, Length());

		/// <summary>A touch that lifts on the field gives it the focus (the view that had it loses it), as in touch mode on a device.</summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.ActionMasked == MotionEventActions.Up && Enabled && !IsFocused)
			{
				RequestFocus();
			}
			return base.OnTouchEvent(e);
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
	}

	/// <summary>A click toggles Checked, then the click listeners run; CheckedChange follows every change.</summary>
	public class CompoundButton : Button
	{
		bool _Checked;

		public CompoundButton(Context context) : base(context) { Clickable = true; }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }

		public bool Checked
		{
			get => _Checked;
			set
			{
				if (_Checked == value)
					return;
				_Checked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public void Toggle() => Checked = !Checked;

		public override bool PerformClick()
		{
			Toggle();
			base.PerformClick();
			// Always true here, whereas Android returns whether a click listener handled the
			// click.
			return true;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			ImageResourceId = attrs?.GetAttributeResourceValue(AndroidNamespace, "src", 0) ?? 0;
		}

		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		/// <summary>Stand-in: the drawable resource id last set (0 after a bitmap or none).</summary>
		public int ImageResourceId { get; private set; }
		public Drawable Drawable { get; private set; }

		/// <summary>
		/// A non-zero id gives a blank Drawable in this stub, whereas Android loads the drawable
		/// resource with that id.
		/// </summary>
		public void SetImageResource(int resId) { ImageResourceId = resId; Drawable = resId == 0 ? null : new Drawable(); }
		public void SetImageBitmap(Bitmap bm) { ImageResourceId = 0; Drawable = bm == null ? null : new BitmapDrawable(bm); }
		public void SetImageDrawable(Drawable drawable) { ImageResourceId = 0; Drawable = drawable; }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public bool Indeterminate { get; set; } = true;
		public int Progress { get; set; }
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			for (int i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				// Every child is placed at the top-left corner, whereas Android's FrameLayout
				// applies padding, margins and layout_gravity.
				child.Layout(0, 0, child.MeasuredWidth, child.MeasuredHeight);
			}
		}
	}

	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Orientation = attrs?.GetAttributeValue(AndroidNamespace, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
		}

		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		public Orientation Orientation { get; set; }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int offset = 0;
			for (int i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				if (child.Visibility == ViewStates.Gone)
				{
					continue;
				}
				if (Orientation == Orientation.Vertical)
				{
					// Children are stacked at their measured sizes, ignoring weight, gravity,
					// margins and padding, all of which Android's LinearLayout applies.
					child.Layout(0, offset, child.MeasuredWidth, offset + child.MeasuredHeight);
					offset += child.MeasuredHeight;
				}
				else
				{
					child.Layout(offset, 0, offset + child.MeasuredWidth, child.MeasuredHeight);
					offset += child.MeasuredWidth;
				}
			}
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }

			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				Weight = attrs?.GetAttributeFloatValue(AndroidNamespace, "layout_weight", 0f) ?? 0f;
			}

			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	public enum LayoutRules
	{
		LeftOf = 0,
		RightOf = 1,
		Above = 2,
		Below = 3,
		AlignParentLeft = 9,
		AlignParentTop = 10,
		AlignParentRight = 11,
		AlignParentBottom = 12,
		CenterInParent = 13,
		CenterHorizontal = 14,
		CenterVertical = 15
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

		/// <summary>Stand-in: the rules are not applied; a child sits at its left and top margins.</summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			for (int i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				var margins = child.LayoutParameters as MarginLayoutParams;
				int left = margins?.LeftMargin ?? 0, top = margins?.TopMargin ?? 0;
				child.Layout(left, top, left + child.MeasuredWidth, top + child.MeasuredHeight);
			}
		}

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> _Rules = new Dictionary<LayoutRules, int>();

			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }

			public void AddRule(LayoutRules verb) => _Rules[verb] = -1;
			public void AddRule(LayoutRules verb, int subject) => _Rules[verb] = subject;
			public void RemoveRule(LayoutRules verb) => _Rules.Remove(verb);
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

		public bool SmoothScrollingEnabled { get; set; } = true;

		public void ScrollTo(int x, int y)
		{
			int oldX = ScrollX, oldY = ScrollY;
			if (oldX != x || oldY != y)
			{
				// The offsets are not clamped to the child's size, whereas Android's ScrollView
				// keeps them within the scrollable range.
				ScrollX = x;
				ScrollY = y;
				OnScrollChanged(x, y, oldX, oldY);
			}
		}

		public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
		/// <summary>
		/// This stub jumps at once, whereas Android animates the scroll.
		/// </summary>
		public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
		public bool FullScroll(FocusSearchDirection direction) { ScrollTo(0, direction == FocusSearchDirection.Up ? 0 : System.Math.Max(0, (GetChildAt(0)?.Height ?? 0) - Height)); return true; }
		protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
	}

	public enum FocusSearchDirection
	{
		Up = 33,
		Down = 130
	}

	public class DatePicker : FrameLayout
	{
		public DatePicker(Context context) : base(context) { }
		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public long MinDate { get; set; }
		public long MaxDate { get; set; } = long.MaxValue;
		public int Year { get; private set; }
		public int Month { get; private set; }
		public int DayOfMonth { get; private set; }
		/// <summary>
		/// The fields start at 0 here, so this throws until UpdateDate is called, whereas Android's
		/// DatePicker starts at the current date.
		/// </summary>
		public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);

		/// <summary>
		/// The date is stored as given, whereas Android clamps it to MinDate and MaxDate.
		/// </summary>
		public void UpdateDate(int year, int month, int dayOfMonth)
		{
			Year = year;
			Month = month;
			DayOfMonth = dayOfMonth;
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		public event EventHandler DataSetChanged;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke(this, EventArgs.Empty);
	}

	public interface IFilterable
	{
		Filter Filter { get; }
	}

	public abstract class Filter : Java.Lang.Object
	{
		protected abstract FilterResults PerformFiltering(ICharSequence constraint);
		protected abstract void PublishResults(ICharSequence constraint, FilterResults results);
		/// <summary>
		/// The filter runs synchronously on the calling thread here, whereas Android runs
		/// PerformFiltering on a worker thread and PublishResults later on the UI thread.
		/// </summary>
		public void InvokeFilter(ICharSequence constraint) => PublishResults(constraint, PerformFiltering(constraint));

		public class FilterResults : Java.Lang.Object
		{
			public int Count { get; set; }
			public Java.Lang.Object Values { get; set; }
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1
	}

	public class Toast : Java.Lang.Object
	{
		static readonly List<string> _Shown = new List<string>();

		Toast(string text) { Text = text; }

		/// <summary>Stand-in: texts of the toasts shown, oldest first.</summary>
		public static IReadOnlyList<string> ShownTexts { get { lock (_Shown) { return _Shown.ToList(); } } }
		public string Text { get; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(Android.Content.Res.ResourceTable.GetString(resId));
		/// <summary>
		/// The text is only recorded; Android displays the toast.
		/// </summary>
		public void Show() { lock (_Shown) { _Shown.Add(Text); } }
	}
}
