using Android.Content;
using Android.Graphics;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using PointF = WellaVik.Common.Drawings.PointF;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays
{
    /// <summary>
    /// An arrow pointing at ArrowPoint from the lower left, in the square of the model's width whose
    /// top-right corner is the point.
    /// </summary>
    public class ArrowOverlayControl : SquareOverlayControlBase
    {
        public ArrowOverlayControl(Context context, ImageOverlayCanvas overlayCanvas, ArrowOverlayModel overlayModel)
            : base(context, overlayCanvas, overlayModel)
        {
        }

        private ArrowOverlayModel Arrow => (ArrowOverlayModel)OverlayModel;

        protected override string AnchorPropertyName => nameof(ArrowOverlayModel.ArrowPoint);

        protected override PointF ImageTopLeft => new PointF(Arrow.ArrowPoint.X - Arrow.Width, Arrow.ArrowPoint.Y);

        protected override void DrawMark(Canvas canvas)
        {
            float size = Width, head = Width / 3f;
            canvas.DrawLine(0, size, size, 0, _Paint);
            canvas.DrawLine(size, 0, size - head, 0, _Paint);
            canvas.DrawLine(size, 0, size, head, _Paint);
        }
    }
}
