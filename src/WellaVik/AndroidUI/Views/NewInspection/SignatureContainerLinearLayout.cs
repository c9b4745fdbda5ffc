/*
 * Lays out two stacked children inside the padded area. Child 0, the watermark, is sized to a 17:8
 * width-to-height ratio and placed at the top. Child 1, the signature container, goes below it in
 * a fixed 140 dp band with a 20 dp gap, and takes no space when Gone. Both children are measured
 * here during layout, then positioned.
 */
using Android.Content;
using Android.Util;
using Android.Views;

using WellaVik.Android.Common.Helpers;

namespace WellaVik.AndroidUI.Views.NewInspection
{
    public class SignatureContainerLinearLayout : ViewGroup
    {
        public SignatureContainerLinearLayout(Context context) : base(context)
        {
        }

        public SignatureContainerLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SignatureContainerLinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Everything below reads child 0 without a null check, so an empty layout has to stop
            // here.
            if (this.ChildCount == 0)
            {
                return;
            }

            int paddingLeft = this.PaddingLeft;
            int paddingTop = this.PaddingTop;
            int paddingRight = this.MeasuredWidth - this.PaddingRight;
            int paddingBottom = this.MeasuredHeight - this.PaddingBottom;
            int totalWidth = paddingRight - paddingLeft;
            int totalHeight = paddingBottom - paddingTop;

            var watermarkView = GetChildAt(0);

            var signatureContainer = GetChildAt(1);
            signatureContainer?.Measure(MeasureSpec.MakeMeasureSpec(totalWidth,MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(totalHeight,MeasureSpecMode.AtMost));

            // The band height is fixed at 140 dp; the height measured on the line above is not
            // used to size it.
            int signatureContainerHeight =  signatureContainer?.Visibility != ViewStates.Gone ? (int)MeasureHelper.ConvertDPIToPixels(140) : 0;
            int watermarkMargin = (int)MeasureHelper.ConvertDPIToPixels(20);

            int top = paddingTop;
            int left = paddingLeft;
            int right = paddingRight;
            // This is the space left for the watermark once the signature band and the gap are
            // reserved.
            int bottom = paddingBottom - signatureContainerHeight - watermarkMargin;

            int totalWatermarkWidth = right - left;
            int totalWatermarkHeight = bottom - top;

            int watermarkWidth = totalWatermarkWidth;
            // The width decides the height here, so 340 px wide gives 160 px high.
            int watermarkHeight = (int) (totalWatermarkWidth*8/17.0);

            int watermarkLeft = 0;

            // With 340 px wide but only 100 px free, the height becomes 100, the width becomes
            // 212, and the watermark is centered with a left offset of 64.
            if (watermarkHeight > totalWatermarkHeight)
            {
                watermarkHeight = totalWatermarkHeight;
                watermarkWidth = (int) (watermarkHeight * 17 / 8.0);
                watermarkLeft = (totalWidth - watermarkWidth) / 2;
            }

            watermarkView.Measure(MeasureSpec.MakeMeasureSpec(watermarkWidth, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(watermarkHeight, MeasureSpecMode.AtMost));
            watermarkView.Layout(left + watermarkLeft, top, left + watermarkLeft + watermarkWidth, top + watermarkHeight);

            if (signatureContainer?.Visibility != ViewStates.Gone)
            {
                // The container is placed from the watermark's actual bottom, so it moves up when
                // the watermark shrinks.
                signatureContainer?.Layout(paddingLeft, watermarkView.Bottom + watermarkMargin, paddingRight, watermarkView.Bottom + signatureContainerHeight + watermarkMargin);
            }
        }
    }
}
