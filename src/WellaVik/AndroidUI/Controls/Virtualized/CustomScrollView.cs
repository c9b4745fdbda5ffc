/*
 * Raises ScrollChanged after every scroll position change, once the base ScrollView has handled
 * it. The event arguments carry no positions, so handlers read the view's current scroll state
 * themselves.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace WellaVik.AndroidUI.Controls.Virtualized
{
    /// <summary>
    /// A scroll view that reports every change of its scroll position.
    /// </summary>
    public class CustomScrollView : ScrollView
    {
        public CustomScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<ScrollChangedEventArgs> ScrollChanged;

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
            base.OnScrollChanged(l, t, oldl, oldt);
            ScrollChanged?.Invoke(this, new ScrollChangedEventArgs());
        }
    }

    public class ScrollChangedEventArgs : EventArgs
    {
    }
}
