/*
 * Sets a TextView's LinearLayout parameters, working out its width or height from its text when
 * the caller passes the NeedCalculate marker instead of a size. Width fits the widest of several
 * candidate texts measured with the view's own paint, height fits the text size, and both add the
 * view's padding. Margins hold dp values and are turned into pixels through MeasureHelper each
 * time they are read.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Java.Lang;
using static Android.Icu.Text.Transliterator;
using Orientation = Android.Widget.Orientation;

namespace WellaVik.Android.Common.Helpers
{
    public static class LayoutHelper
    {


        public static void SetTextViewLayoutParams(TextView targetTextView, Margins margins, int width, int height, int weight, GravityFlags gravity, params string[] possibleTexts)
        {
            // Example: candidates measuring 80.6 and 120.9 px truncate to 80 and 120, and with 16
            // px padding on each side the width is 152. With no candidates the width is the
            // padding alone.
            if (width == CustomLayoutParams.NeedCalculate)
            {
                int maxWidth = MaxMeasuredtext(targetTextView, possibleTexts);
                int padding = targetTextView.PaddingLeft + targetTextView.PaddingRight;
                width = maxWidth + padding;
            }

            if (height == CustomLayoutParams.NeedCalculate)
            {
                // Uses the truncated text size in pixels, not a line height, e.g. 42 px with 10 px
                // top and bottom padding gives 62.
                int textHeight = (int)targetTextView.Paint.TextSize;
                int paddings = targetTextView.PaddingBottom + targetTextView.PaddingTop;
                height = textHeight + paddings;
            }

            targetTextView.LayoutParameters = CreateLayoutParams(margins, width, height, weight, gravity);
        }

        private static LinearLayout.LayoutParams CreateLayoutParams(Margins margins, int newWidth, int newHeight, int weight, GravityFlags gravity)
        {
            LinearLayout.LayoutParams result = new LinearLayout.LayoutParams(newWidth, newHeight)
            {
                Weight = weight
            };
            result.RightMargin = margins.Right;
            result.TopMargin = margins.Top;
            result.BottomMargin = margins.Bottom;
            result.LeftMargin = margins.Left;
            result.Gravity = gravity;
            return result;
        }


        private static int MaxMeasuredtext(TextView targetTextView, string[] strings)
        {
            int maxWidth = 0;

            foreach (var str in strings)
            {
                int textWidth = (int)targetTextView.Paint.MeasureText(str);
                if (maxWidth < textWidth)
                {
                    maxWidth = textWidth;
                }
            }
            return maxWidth;
        }
    }

    public struct Margins
    {
        /// <summary>
        /// Parameter order is top, bottom, right, left, not Android's left, top, right, bottom.
        /// </summary>
        public Margins(int topInDp, int bottomInDp, int rightInDp, int leftInDp)
        {
            this._TopInDp = topInDp;
            this._BottomInDp = bottomInDp;
            this._RightInDp = rightInDp;
            this._LeftInDp = leftInDp;
        }

        readonly int _TopInDp { get; }
        readonly int _BottomInDp { get; }
        readonly int _RightInDp { get; }
        readonly int _LeftInDp { get; }

        /// <summary>
        /// Converted on every read with the cached density and then truncated, e.g. 5 dp at density
        /// 2.625 gives 13 px.
        /// </summary>
        public int Top => (int)MeasureHelper.ConvertDPIToPixels(_TopInDp);
        public int Bottom => (int)MeasureHelper.ConvertDPIToPixels(_BottomInDp);
        public int Right => (int)MeasureHelper.ConvertDPIToPixels(_RightInDp);
        public int Left => (int)MeasureHelper.ConvertDPIToPixels(_LeftInDp);
    }

    public class CustomLayoutParams : ViewGroup.LayoutParams
    {
        /// <summary>
        /// The marker -1337 differs from MatchParent (-1) and WrapContent (-2).
        /// </summary>
        public const int NeedCalculate = -1337;

        public CustomLayoutParams(ViewGroup.LayoutParams source) : base(source)
        {
        }

        public CustomLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
        {
        }

        public CustomLayoutParams(int width, int height) : base(width, height)
        {
        }
    }
}
