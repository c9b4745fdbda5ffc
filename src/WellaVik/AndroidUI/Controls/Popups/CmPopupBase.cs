using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using WellaVik.Android.Common.Controls.Other;

namespace WellaVik.AndroidUI.Controls.Popups
{
    /// <summary>
    /// A popup over the screen: its layout holds the panel llPopup with the title lblPopupTitle.
    /// Hiding it raises PopupClosed with the Result; a tap beside the panel of a popup that is not
    /// modal cancels it.
    /// </summary>
    public class CmPopupBase : CmTopOverlayControlBase
    {
        public View llPopup;
        private TextView lblPopupTitle;

        public CmPopupBase(Context context, IAttributeSet attrs, bool isModal, int layoutId, string title)
            : base(context, attrs, layoutId)
        {
            IsModal = isModal;
            llPopup = FindViewById(Resource.Id.llPopup);
            llPopup.Clickable = true;
            lblPopupTitle = FindViewById<TextView>(Resource.Id.lblPopupTitle);
            lblPopupTitle.Text = title;
            lblPopupTitle.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
            Clickable = true;
        }

        public bool IsModal { get; }

        public PopupResult Result { get; set; } = PopupResult.Cancel;

        public int? SelectedItemIndex { get; set; }

        public EventHandler<PopupClosedEventArgs> PopupClosed;

        public override void Hide(bool animated = false)
        {
            bool wasVisible = IsVisible;
            base.Hide(animated);

            if (wasVisible)
            {
                PopupClosed?.Invoke(this, CreatePopupClosedEventArgs());
            }
        }

        public void Cancel(bool animated)
        {
            Result = PopupResult.Cancel;
            Hide(animated);
        }

        public void RemoveFromSuperview()
        {
            (Parent as ViewGroup)?.RemoveView(this);
        }

        protected virtual PopupClosedEventArgs CreatePopupClosedEventArgs()
        {
            return new PopupClosedEventArgs { Result = Result, SelectedItemIndex = SelectedItemIndex };
        }

        /// <summary>
        /// Touches that no view of the panel took end here.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (!IsModal && e.Action == MotionEventActions.Up)
            {
                Cancel(false);
            }

            return true;
        }
    }
}
