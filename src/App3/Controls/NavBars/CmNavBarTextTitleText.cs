using Android.Content;
using Android.Util;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.Android.Common.Helpers;
using Resource = WellaVik.AndroidUI.Resource;

namespace App3.Controls.NavBars
{
    /// <summary>
    /// A screen's navigation bar: a text button on each side and the title between them, taken from
    /// the layout's leftButtonText, titleText and rightButtonText attributes.
    /// </summary>
    public class CmNavBarTextTitleText : CustomControlBase
    {
        public Button btnLeftButton;
        public Button btnRightButton;
        private TextView lblTitle;

        public CmNavBarTextTitleText(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_nav_bar_text_title_text)
        {
            SetLayoutPart(ref btnLeftButton, Resource.Id.btnLeftButton);
            SetLayoutPart(ref btnRightButton, Resource.Id.btnRightButton);
            SetLayoutPart(ref lblTitle, Resource.Id.lblTitle);

            btnLeftButton.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.leftButtonText, string.Empty);
            lblTitle.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.titleText, string.Empty);
            btnRightButton.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.rightButtonText, string.Empty);
        }
    }
}
