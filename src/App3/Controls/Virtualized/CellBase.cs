using Android.Content;
using Android.Util;
using Android.Widget;

namespace App3.Controls.Virtualized
{
    /// <summary>
    /// A cell of a virtualized list: the container an item view and its swipe panels live in.
    /// </summary>
    public class CellBase : FrameLayout
    {
        public CellBase(Context context)
            : base(context)
        {
        }

        public CellBase(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
