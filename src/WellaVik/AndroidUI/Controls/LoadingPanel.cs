using Android.Content;
using Android.Util;
using Android.Views;
using WellaVik.Android.Common.Controls.Other;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// A full-size overlay with a progress indicator; while shown it takes the touches meant for the
    /// views below it.
    /// </summary>
    public class LoadingPanel : CmTopOverlayControlBase
    {
        public LoadingPanel(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_loading_panel)
        {
            Clickable = true;
        }

        /// <summary>
        /// Creates the panel on first use, then shows it over the parent.
        /// </summary>
        public static void Show(ViewGroup parentRoot, ref LoadingPanel targetField)
        {
            if (targetField == null)
            {
                targetField = new LoadingPanel(parentRoot.Context, null);
            }

            targetField.Show(parentRoot);
        }
    }
}
