using Android.Widget;

namespace WellaVik.AndroidUI.Helpers
{
    public static class MakeIcons
    {
        /// <summary>
        /// Shows the vehicle make's icon in the target, in its selected form while a make is
        /// selected. All makes share one placeholder icon.
        /// </summary>
        public static void SetIconResourceIds(string make, bool selected, ImageView target)
        {
            bool isSelected = selected && !string.IsNullOrEmpty(make);
            target.SetImageResource(isSelected ? Resource.Drawable.ic_make_checked_16dp : Resource.Drawable.ic_make_16dp);
            target.Selected = isSelected;
        }
    }
}
