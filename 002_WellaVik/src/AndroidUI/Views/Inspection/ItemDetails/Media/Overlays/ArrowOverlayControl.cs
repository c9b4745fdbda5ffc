using Android.Content;
using Android.Graphics;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using Color = Android.Graphics.Color;
using PointF = WellaVik.Common.Drawings.PointF;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using RectF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays
{
    /// <summary>
    /// An arrow pointing at ArrowPoint from the lower left, in the square of the model's width whose
    /// top-right corner is the point; red, yellow while selected.
    /// </summary>
    public class ArrowOverlayControl : OverlayControlBase
    {
        /// <summary>
        /// On-screen size (dp) of a new arrow, whose model comes with no width.
        /// </summary>
        public const float DefaultScreenSize = 80;

        private readonly Paint _Paint = new Paint { StrokeWidth = 8, AntiAlias = true };

        public ArrowOverlayControl(Context context, ImageOverlayCanvas overlayCanvas, ArrowOverlayModel overlayModel)
            : base(context, overlayCanvas, overlayModel)
        {
            SetWillNotDraw(false);
            if (overlayModel.Width == 0)
                overlayModel.Width = overlayCanvas.ScreenSizeToImage(new SizeF(DefaultScreenSize, DefaultScreenSize)).Width;
            SetFrame();
        }

        private ArrowOverlayModel Arrow => (ArrowOverlayModel)OverlayModel;

        public override void SetFrame()
        {
            var topLeft = OverlayCanvas.ImagePointToScreen(new PointF(Arrow.ArrowPoint.X - Arrow.Width, Arrow.ArrowPoint.Y));
            var size = OverlayCanvas.ImageSizeToScreen(new SizeF(Arrow.Width, Arrow.Width));
            Frame = new RectF(topLeft.X, topLeft.Y, size.Width, size.Height);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == nameof(ArrowOverlayModel.ArrowPoint) || e.PropertyName == nameof(ArrowOverlayModel.Width))
                SetFrame();
            else if (e.PropertyName == nameof(ArrowOverlayModel.IsSelected))
                Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            _Paint.Color = OverlayModel.IsSelected ? Color.Rgb(255, 204, 0) : Color.Red;
            float size = Width, head = Width / 3f;
            canvas.DrawLine(0, size, size, 0, _Paint);
            canvas.DrawLine(size, 0, size - head, 0, _Paint);
            canvas.DrawLine(size, 0, size, head, _Paint);
        }
    }
}
