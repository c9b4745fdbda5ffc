using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// A section body that folds away: collapsed, it takes no height and its content gets no touches.
    /// Its Visibility stays free for showing or hiding the whole section.
    /// </summary>
    public class CollapcePanel : LinearLayout
    {
        public CollapcePanel(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public bool IsCollapced { get; private set; }

        public void Expand(bool animated)
        {
            SetCollapced(false);
        }

        public void Collapce(bool animated)
        {
            SetCollapced(true);
        }

        public void Toggle(bool animated)
        {
            SetCollapced(!IsCollapced);
        }

        private void SetCollapced(bool collapced)
        {
            if (IsCollapced == collapced)
            {
                return;
            }

            IsCollapced = collapced;
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            if (IsCollapced)
            {
                SetMeasuredDimension(MeasuredWidth, 0);
            }
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            return !IsCollapced && base.DispatchTouchEvent(e);
        }
    }
}
