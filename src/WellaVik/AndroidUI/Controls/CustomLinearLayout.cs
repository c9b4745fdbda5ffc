using Android.Content;
using Android.Util;
using Android.Widget;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// The app's linear layout for screen roots.
    /// </summary>
    public class CustomLinearLayout : LinearLayout
    {
        public CustomLinearLayout(Context context)
            : base(context)
        {
        }

        public CustomLinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
