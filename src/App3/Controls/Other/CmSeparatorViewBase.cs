/*
 * Draws a separator line between sibling items by filling its whole area with one color, or draws
 * nothing when Color is null. Setup hides the line while either neighbour is pressed or selected
 * and uses light gray otherwise.
 */
using Android.Views;
using App3.Interfaces;
using Android.Util;

namespace App3.Controls.Other
{
    public class CmSeparatorViewBase : View, ISeparatorView
    {
        private Android.Graphics.Color? _Color;

        public CmSeparatorViewBase(Android.Content.Context context)
            : base(context)
        {
        }

        public CmSeparatorViewBase(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Android.Graphics.Color? Color
        {
            get { return _Color; }
            set
            {
                if (_Color == value)
                {
                    return;
                }

                _Color = value;
                // The view is redrawn only when the color actually changes.
                this.Invalidate();
            }
        }

        public virtual void Setup(View previous, View next)
        {
            bool isPrevPressedOrSelected = previous != null && (previous.Pressed || previous.Selected);
            bool isNextPressedOrSelected = next != null && (next.Pressed || next.Selected);
            // For example, a pressed previous item with no next item gives null, so the line
            // vanishes next to the highlighted item.
            Color = (isPrevPressedOrSelected || isNextPressedOrSelected) ? null : (Android.Graphics.Color?)Android.Graphics.Color.LightGray;
        }

        protected override void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            if (_Color != null)
            {
                canvas.DrawColor(_Color.Value);
            }
        }
    }
}
