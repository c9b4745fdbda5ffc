using Android.Views;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// Outlines a view as a rectangle with rounded corners of CornerRadius pixels.
    /// </summary>
    public class CmViewOutlineProvider : ViewOutlineProvider
    {
        public float CornerRadius { get; set; }

        public override void GetOutline(View view, Outline outline)
        {
            outline.SetRoundRect(0, 0, view.Width, view.Height, CornerRadius);
        }
    }
}
