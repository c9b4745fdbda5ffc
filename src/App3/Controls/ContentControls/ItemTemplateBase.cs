/*
 * Binds an item view to one model of type T. The model is kept as the control's data context, and
 * the inflated layout hands over to SetLayoutParts. While a model that raises PropertyChanged
 * stays the data context, its property changes go to OnModelPropertyChanged.
 */
using System.ComponentModel;
using Android.Content;
using Android.Util;
using App3.Interfaces;

namespace App3.Controls.ContentControls
{
	/// <summary>
	/// An item view bound to one model: SetLayoutParts runs once the layout is loaded, and the
	/// model's property changes reach OnModelPropertyChanged while it is the data context.
	/// </summary>
	public abstract class ItemTemplateBase<T> : CustomControlBase, IItemTemplate
		where T : class
	{
		protected ItemTemplateBase(Context context, int layoutResourceId)
			: this(context, null, layoutResourceId, LayoutLoadOptions.InConstructor)
		{
		}

		protected ItemTemplateBase(Context context, IAttributeSet attrs, int layoutResourceId)
			: this(context, attrs, layoutResourceId, LayoutLoadOptions.InConstructor)
		{
		}

		protected ItemTemplateBase(Context context, int layoutResourceId, LayoutLoadOptions loadOptions)
			: this(context, null, layoutResourceId, loadOptions)
		{
		}

		/// <summary>
		/// Every shorter constructor ends here. With InConstructor, the base inflates the layout at
		/// once, so SetLayoutParts runs before any subclass constructor body.
		/// </summary>
		protected ItemTemplateBase(Context context, IAttributeSet attrs, int layoutResourceId, LayoutLoadOptions loadOptions)
			: base(context, attrs, layoutResourceId, loadOptions)
		{
		}

		public int Index { get; set; }

		public T Model
		{
			// A null data context gives null; a data context of another type throws
			// InvalidCastException.
			get { return (T)DataContext; }
		}

		public virtual void SetupDataModel(T model)
		{
			// Setting the same instance again changes nothing, so no second subscription is made.
			DataContext = model;
		}

		public void OnSetDataModel(object dataModel)
		{
			// A dataModel that is not a T throws here, before the data context changes.
			SetupDataModel((T)dataModel);
		}

		public virtual void OnShow()
		{
		}

		public virtual void OnHide()
		{
		}

		protected override void OnLayoutLoaded()
		{
			SetLayoutParts();
		}

		protected virtual void SetLayoutParts()
		{
		}

		protected override void OnDataContextChanged(object oldValue, object newValue)
		{
			base.OnDataContextChanged(oldValue, newValue);

			if (oldValue is INotifyPropertyChanged oldModel)
			{
				// Unsubscribing the old model first keeps a replaced model from still reaching
				// this view.
				oldModel.PropertyChanged -= Model_PropertyChanged;
			}

			if (newValue is INotifyPropertyChanged newModel)
			{
				newModel.PropertyChanged += Model_PropertyChanged;
			}
		}

		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnModelPropertyChanged(sender, e);
		}

		protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
	}
}
