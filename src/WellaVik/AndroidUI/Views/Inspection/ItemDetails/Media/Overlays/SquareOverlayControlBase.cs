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
    /// A mark drawn in a square as wide as the model's width, placed by the model's anchor point;
    /// red, yellow while selected.
    /// </summary>
    public abstract class SquareOverlayControlBase : OverlayControlBase
    {
        /// <summary>
        /// On-screen size (dp) of a new mark, whose model comes with no width.
        /// </summary>
        public const float DefaultScreenSize = 80;

        protected readonly Paint _Paint = new Paint { StrokeWidth = 8, AntiAlias = true };

        protected SquareOverlayControlBase(Context context, ImageOverlayCanvas overlayCanvas, PhotoOverlayModelBase overlayModel)
            : base(context, overlayCanvas, overlayModel)
        {
            SetWillNotDraw(false);
            if (overlayModel.Width == 0)
                overlayModel.Width = overlayCanvas.ScreenSizeToImage(new SizeF(DefaultScreenSize, DefaultScreenSize)).Width;
            SetFrame();
        }

        /// <summary>
        /// The model's property holding the anchor point.
        /// </summary>
        protected abstract string AnchorPropertyName { get; }

        /// <summary>
        /// The square's top-left corner in image coordinates.
        /// </summary>
        protected abstract PointF ImageTopLeft { get; }

        protected abstract void DrawMark(Canvas canvas);

        public override void SetFrame()
        {
            var topLeft = OverlayCanvas.ImagePointToScreen(ImageTopLeft);
            var size = OverlayCanvas.ImageSizeToScreen(new SizeF(OverlayModel.Width, OverlayModel.Width));
            Frame = new RectF(topLeft.X, topLeft.Y, size.Width, size.Height);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.PropertyName == AnchorPropertyName || e.PropertyName == nameof(PhotoOverlayModelBase.Width))
                SetFrame();
            else if (e.PropertyName == nameof(PhotoOverlayModelBase.IsSelected))
                Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            _Paint.Color = OverlayModel.IsSelected ? Color.Rgb(255, 204, 0) : Color.Red;
            DrawMark(canvas);
        }
    }
}
