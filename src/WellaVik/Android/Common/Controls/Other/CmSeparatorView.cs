using Android.Content;
using Android.Util;
using App3.Controls.Other;

namespace WellaVik.Android.Common.Controls.Other
{
    /// <summary>
    /// The separator line used in the app's layouts.
    /// </summary>
    public class CmSeparatorView : CmSeparatorViewBase
    {
        public CmSeparatorView(Context context)
            : base(context)
        {
        }

        public CmSeparatorView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
