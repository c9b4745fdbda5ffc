/*
 * A container that takes the exact size it is given, saves the measure specs from its latest
 * measure pass, and reuses them to premeasure screens before they are shown and to remeasure
 * visible children during layout. PreMeasure attaches a screen beneath the others, measures it,
 * flags it and hides it; RemoveView clears the flag so a re-added screen is measured again.
 * Touches go only to the topmost child.
 */
using Android.Content;
using Android.Views;
using Android.Util;

namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring
{
    public class CustomContentContainer : ViewGroup
    {
        /// <summary>
        /// Set by OnMeasure; they stay 0 until the first measure pass, so earlier PreMeasure calls
        /// measure with a 0 spec.
        /// </summary>
        private int _WidthMeasureSpec;
        private int _HeightMeasureSpec;

        public CustomContentContainer(Context context) : base(context)
        {
        }

        public CustomContentContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Premeasures the screen.
        /// </summary>
        /// <param name="screen">Screen.</param>
        public void PreMeasure(ScreenBase screen)
        {
            if (screen.IsPremeasured)
                return;

            // Index 0 places the screen below existing children, so it does not become the last
            // child that DispatchTouchEvent targets.
            if (screen.Parent == null)
                this.AddView(screen, 0);

            screen.Measure(this._WidthMeasureSpec, this._HeightMeasureSpec);

            screen.IsPremeasured = true;
            // Gone keeps OnLayout from laying it out until something makes it visible.
            screen.Visibility = ViewStates.Gone;
        }

        #region implemented abstract members of ViewGroup

        /// <summary>
        /// Removes the view.
        /// </summary>
        /// <param name="view">View.</param>
        public override void RemoveView(View view)
        {
            var screen = view as ScreenBase;
            if (screen != null)
                screen.IsPremeasured = false;

            base.RemoveView(view);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            this._WidthMeasureSpec = widthMeasureSpec;
            this._HeightMeasureSpec = heightMeasureSpec;
            // The size is used whatever the spec mode, and children are not measured here;
            // OnLayout does that.
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            var height = MeasureSpec.GetSize(heightMeasureSpec);

            this.SetMeasuredDimension(width, height);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var childCount = this.ChildCount;

            for (var index = 0; index < childCount; index++)
            {
                var child = this.GetChildAt(index);
                // Only visible children are handled, and only when bounds changed or the child
                // requested layout.
                if (child.Visibility == ViewStates.Visible && (changed || child.IsLayoutRequested))
                {
                    child.Measure(this._WidthMeasureSpec, this._HeightMeasureSpec);
                    child.Layout(0, 0, Width, Height);
                }
            }
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            int count = this.ChildCount;
            if (count == 0) return false;

            // The last child is drawn on top; only it sees the event, and its result is returned.
            var currentChild = this.GetChildAt(count-1);
            
            return currentChild.DispatchTouchEvent(e);
        }

        #endregion

    }
}
