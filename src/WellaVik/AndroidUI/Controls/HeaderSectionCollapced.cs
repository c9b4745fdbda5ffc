/*
 * Draws a collapsible section's header from its own layout, with the text taken from the titleText
 * attribute. SetExpanded stores the state and mirrors it into the view's Selected flag. State-list
 * resources keyed on the selected state can therefore style the header differently when it is
 * expanded or collapsed.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.Android.Common.Helpers;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// The header of a collapsible section: its text, and Selected while the section is expanded.
    /// </summary>
    public class HeaderSectionCollapced : CustomControlBase
    {
        private TextView lblHeaderText;

        public HeaderSectionCollapced(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_header_section_collapced)
        {
            SetLayoutPart(ref lblHeaderText, Resource.Id.lblHeaderText);
            lblHeaderText.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.titleText, string.Empty);
            Clickable = true;
        }

        public string Text
        {
            get { return lblHeaderText.Text; }
            set { lblHeaderText.Text = value; }
        }

        /// <summary>
        /// Starts false and changes only through SetExpanded.
        /// </summary>
        public bool IsExpanded { get; private set; }

        public void SetExpanded(bool expanded, bool animated)
        {
            IsExpanded = expanded;
            Selected = expanded;
        }
    }
}
