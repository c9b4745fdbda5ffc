/*
 * Draws a ring centred on the model's CenterPoint. The square base places a frame as wide as the
 * model's width, with its top-left corner half a width up and to the left of the centre, and
 * DrawMark strokes a circle inside that frame. For example, centre (100, 100) with width 40 gives
 * a top-left of (80, 80).
 */
using Android.Content;
using Android.Graphics;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using PointF = WellaVik.Common.Drawings.PointF;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays
{
    /// <summary>
    /// A ring around CenterPoint as wide as the model's width.
    /// </summary>
    public class CircleOverlayControl : SquareOverlayControlBase
    {
        public CircleOverlayControl(Context context, ImageOverlayCanvas overlayCanvas, CircleOverlayModel overlayModel)
            : base(context, overlayCanvas, overlayModel)
        {
            // Stroke style makes a ring, where Android's default fill style would draw a solid
            // disc.
            _Paint.SetStyle(Paint.Style.Stroke);
        }

        private CircleOverlayModel Circle => (CircleOverlayModel)OverlayModel;

        protected override string AnchorPropertyName => nameof(CircleOverlayModel.CenterPoint);

        protected override PointF ImageTopLeft => new PointF(Circle.CenterPoint.X - Circle.Width / 2, Circle.CenterPoint.Y - Circle.Width / 2);

        protected override void DrawMark(Canvas canvas)
        {
            // The radius takes off the stroke width so the stroke, which is centred on the path,
            // stays inside the view: a view 100 wide with stroke 8 gives radius (100 − 8) / 2 =
            // 46.
            canvas.DrawCircle(Width / 2f, Height / 2f, (Width - _Paint.StrokeWidth) / 2f, _Paint);
        }
    }
}
