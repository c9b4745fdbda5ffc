/*
 * Base for list item views bound to a TItemModel through DataContext. OnSetDataModel and
 * SetDataModel only assign DataContext. The data-context change override then moves the
 * PropertyChanged subscription from the old value to the new one, so subclasses receive changes
 * through OnModelPropertyChanged. It also supplies empty hooks for click, press, swipe, show and
 * hide, and a hit test of a touch against a child view.
 */
using System.ComponentModel;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

using App3.Interfaces;

using App3.Controls.ContentControls;

using System;

namespace WellaVik.AndroidUI.Views.Base
{
    public abstract class ItemTemplateBaseOld<TItemModel> : CustomControlBase, IItemTemplate
        where TItemModel : class
    {
        private int _Index;
        private IAttributeSet _Attrs;

        /// <summary>
        /// The position of this item; this class stores it but never reads it.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        /// <summary>
        /// Click is wired to the OnClick hook once, here, so subclasses override OnClick and do not
        /// subscribe again.
        /// </summary>
        protected ItemTemplateBaseOld(Context context, IAttributeSet attrs, int layoutResourceId)
            :base(context, attrs,layoutResourceId)
        {
            _Attrs = attrs;
            Click += OnClick;
        }

        /// <summary>
        /// A direct cast: a DataContext of another type throws InvalidCastException, and null gives
        /// null.
        /// </summary>
        public TItemModel Model
        {
            get
            {
                return (TItemModel)this.DataContext;
            }
        }

        #region data context change handling

        protected override void OnDataContextChanged(object oldValue, object newValue)
        {
            base.OnDataContextChanged(oldValue, newValue);

            // Unsubscribing from the old value first keeps a reused template from reacting to an
            // item it no longer shows, and values that do not raise notifications are skipped.
            var inpc = oldValue as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged -= this.Model_PropertyChanged;

            inpc = newValue as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged += this.Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnModelPropertyChanged(sender, e);
        }

        #endregion

        #region Visibility methods

        public virtual void Show()
        {
            Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Gone and not Invisible, so a hidden item takes no layout space.
        /// </summary>
        public virtual void Hide()
        {
            Visibility = ViewStates.Gone;
        }

        #endregion

        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #region IItemTemplate Members

        /// <summary>
        /// Untyped entry point for IItemTemplate; a model of the wrong type throws
        /// InvalidCastException here.
        /// </summary>
        public virtual void OnSetDataModel(object typemodel)
        {
            SetDataModel((TItemModel)typemodel);
        }

        public virtual void SetDataModel(TItemModel typeModel)
        {
            this.DataContext = typeModel;
        }

        #endregion

        #region Touch handling methods

        protected virtual bool OnPress(MotionEvent e)
        {
            return false;
        }

        protected virtual bool OnSwipe(bool rightToLeft)
        {
            return false;
        }

        #endregion

        protected virtual void OnClick(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Raw event coordinates and the child's global visible rectangle share the same outer
        /// coordinate space, so nesting inside this view does not matter; the floats are truncated
        /// to int before the check.
        /// </summary>
        protected bool IsClicked(MotionEvent e, View child)
        {
            float x = e.RawX;
            float y = e.RawY;
            Rect r = new Rect();
            child.GetGlobalVisibleRect(r);

            return (r.Contains((int)x, (int)y));
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }
    }
}
