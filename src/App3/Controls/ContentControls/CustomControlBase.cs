using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace App3.Controls.ContentControls
{
	/// <summary>
	/// A control whose content is a layout resource inflated into it, with a data context.
	/// The layout loads in the constructor (InConstructor, All), at the first measure (OnLayout),
	/// or when the subclass calls LoadLayout (Custom).
	/// </summary>
	public class CustomControlBase : RelativeLayout
	{
		private readonly int _LayoutResourceId;
		private object _DataContext;

		public CustomControlBase(Context context, IAttributeSet attrs, int layoutResourceId)
			: this(context, attrs, layoutResourceId, LayoutLoadOptions.InConstructor)
		{
		}

		public CustomControlBase(Context context, IAttributeSet attrs, int layoutResourceId, LayoutLoadOptions loadOptions)
			: base(context, attrs)
		{
			_LayoutResourceId = layoutResourceId;
			LoadOptions = loadOptions;

			if (loadOptions == LayoutLoadOptions.InConstructor || loadOptions == LayoutLoadOptions.All)
			{
				LoadLayout();
			}
		}

		public LayoutLoadOptions LoadOptions { get; }

		public bool IsLayoutLoaded { get; private set; }

		public object DataContext
		{
			get { return _DataContext; }
			set
			{
				if (ReferenceEquals(_DataContext, value))
				{
					return;
				}

				var oldValue = _DataContext;
				_DataContext = value;
				OnDataContextChanged(oldValue, value);
			}
		}

		protected virtual void OnDataContextChanged(object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Inflates the layout into this control once, then lets the subclass pick its parts.
		/// </summary>
		public void LoadLayout()
		{
			if (IsLayoutLoaded)
			{
				return;
			}

			IsLayoutLoaded = true;
			LayoutInflater.From(Context).Inflate(_LayoutResourceId, this, true);
			OnLayoutLoaded();
		}

		protected virtual void OnLayoutLoaded()
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			if (LoadOptions == LayoutLoadOptions.OnLayout)
			{
				LoadLayout();
			}

			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		public void SetLayoutPart<T>(ref T part, int id) where T : View
		{
			part = FindViewById<T>(id);
		}

		public void DestroyLayoutPart<T>(ref T part) where T : View
		{
			part = null;
		}
	}
}
