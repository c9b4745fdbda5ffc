using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace WellaVik.Android.Common.Helpers
{
    /// <summary>
    /// A typeface span that applies a given Typeface object rather than a font family name.
    /// </summary>
    public class CustomTypefaceSpan : TypefaceSpan
    {
        private readonly Typeface _Typeface;

        public CustomTypefaceSpan(Typeface typeface)
            : base(string.Empty)
        {
            _Typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            ds.SetTypeface(_Typeface);
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            paint.SetTypeface(_Typeface);
        }
    }
}
