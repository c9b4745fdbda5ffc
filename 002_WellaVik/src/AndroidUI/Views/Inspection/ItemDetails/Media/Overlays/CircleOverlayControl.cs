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
    /// A ring around CenterPoint as wide as the model's width; red, yellow while selected.
    /// </summary>
    public class CircleOverlayControl : OverlayControlBase
    {
        private readonly Paint _Paint = new Paint { StrokeWidth = 8, AntiAlias = true };

        public CircleOverlayControl(Context context, ImageOverlayCanvas overlayCanvas, CircleOverlayModel overlayModel)
            : base(context, overlayCanvas, overlayModel)
        {
            SetWillNotDraw(false);
            _Paint.SetStyle(Paint.Style.Stroke);
            if (overlayModel.Width == 0)
                overlayModel.Width = overlayCanvas.ScreenSizeToImage(new SizeF(ArrowOverlayControl.DefaultScreenSize, ArrowOverlayControl.DefaultScreenSize)).Width;
            SetFrame();
        }

        private CircleOverlayModel Circle => (CircleOverlayModel)OverlayModel;

        public override void SetFrame()
        {
            var topLeft = OverlayCanvas.ImagePointToScreen(new PointF(Circle.CenterPoint.X - Circle.Width / 2, Circle.CenterPoint.Y - Circle.Width / 2));
            var size = OverlayCanvas.ImageSizeToScreen(new SizeF(Circle.Width, Circle.Width));
            Frame = new RectF(topLeft.X, topLeft.Y, size.Width, size.Height);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == nameof(CircleOverlayModel.CenterPoint) || e.PropertyName == nameof(CircleOverlayModel.Width))
                SetFrame();
            else if (e.PropertyName == nameof(CircleOverlayModel.IsSelected))
                Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            _Paint.Color = OverlayModel.IsSelected ? Color.Rgb(255, 204, 0) : Color.Red;
            canvas.DrawCircle(Width / 2f, Height / 2f, (Width - _Paint.StrokeWidth) / 2f, _Paint);
        }
    }
}
