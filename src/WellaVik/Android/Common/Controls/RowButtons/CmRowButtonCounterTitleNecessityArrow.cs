/*
 * A tappable form row that shows either a numeric counter or an icon in the same slot, together
 * with a caption, the selected value and a required marker. Counter and Necessity both feed
 * UpdateState, which sets the visibility of the counter text, the icon and the marker from the
 * stored values. Caption, SelectedCaption and the icon's image are written straight into their
 * views.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.Android.Common.Helpers;
using Resource = WellaVik.AndroidUI.Resource;

namespace WellaVik.Android.Common.Controls.RowButtons
{
    /// <summary>
    /// A tappable form row: icon (or counter), caption from the layout's titleText, the selected
    /// value, and a marker on required rows.
    /// </summary>
    public class CmRowButtonCounterTitleNecessityArrow : CustomControlBase
    {
        public ImageView imgCounter;
        private TextView lblCounter;
        private TextView lblCaption;
        private TextView lblSelectedCaption;
        private ImageView imgNecessity;
        private int _Counter;
        private int _DefaultStateBitmapResourceId;
        private FieldNecessity _Necessity = FieldNecessity.None;

        public CmRowButtonCounterTitleNecessityArrow(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_row_button_counter_title_necessity_arrow)
        {
            SetLayoutPart(ref imgCounter, Resource.Id.imgCounter);
            SetLayoutPart(ref lblCounter, Resource.Id.lblCounter);
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref lblSelectedCaption, Resource.Id.lblSelectedCaption);
            SetLayoutPart(ref imgNecessity, Resource.Id.imgNecessity);

            lblCaption.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.titleText, string.Empty);
            Clickable = true;
            // With the counter at 0 and the necessity None, the row starts with the icon shown and
            // the marker hidden.
            UpdateState();
        }

        public string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public string SelectedCaption
        {
            get { return lblSelectedCaption.Text; }
            set { lblSelectedCaption.Text = value; }
        }

        /// <summary>
        /// A count above zero is shown in place of the icon.
        /// </summary>
        public int Counter
        {
            get { return _Counter; }
            set
            {
                _Counter = value;
                // The text is set even for zero or negative counts, where UpdateState then hides
                // it.
                lblCounter.Text = value.ToString();
                UpdateState();
            }
        }

        public int DefaultStateBitmapResourceId
        {
            get { return _DefaultStateBitmapResourceId; }
            set
            {
                _DefaultStateBitmapResourceId = value;
                // The image sits in the slot that a positive counter takes over, so it shows only
                // while Counter is 0 or less.
                imgCounter.SetImageResource(value);
            }
        }

        public bool IsDisabled
        {
            get { return !Enabled; }
            // Inverts Enabled: setting IsDisabled to true sets Enabled to false.
            set { Enabled = !value; }
        }

        public FieldNecessity Necessity
        {
            get { return _Necessity; }
            set
            {
                _Necessity = value;
                UpdateState();
            }
        }

        private void UpdateState()
        {
            // Example: Counter 3 shows "3" and hides the icon, while Counter 0 or -1 hides the
            // label and shows the icon. The two views are never shown together.
            lblCounter.Visibility = _Counter > 0 ? ViewStates.Visible : ViewStates.Gone;
            imgCounter.Visibility = _Counter > 0 ? ViewStates.Gone : ViewStates.Visible;
            // Only Required shows the marker; every other FieldNecessity value hides it.
            imgNecessity.Visibility = _Necessity == FieldNecessity.Required ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
