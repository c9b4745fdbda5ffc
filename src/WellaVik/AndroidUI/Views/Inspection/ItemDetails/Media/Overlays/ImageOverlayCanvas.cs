/*
 * Shows a photo fitted inside the view, keeps one overlay control for each overlay model in the
 * view model, and turns touches into moves and pinch scaling of the overlay being edited. The view
 * model's Overlays collection drives the controls through CollectionChanged. A touch Down opens a
 * history transaction and Up or Cancel commits it. A pinch sets _SkipTouches so that single-finger
 * handling pauses until the pinch ends. SetBackgoundImageSize fills the image frame and _Scale,
 * which every screen/image coordinate conversion relies on. ViewModel must be set before touches
 * arrive, and ToolsPanel before the first touch.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Controls;
using
WellaVik.AndroidUI.Listeners;
using WellaVik.Android.Common.Common.ImageSources;
using WellaVik.Android.Common.Helpers;
using WellaVik.Common.Constants;
using WellaVik.Common.Drawings;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.Common.Interfaces;
using
WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;

using RectF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;
using PointF = WellaVik.Common.Drawings.PointF;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays
{
  public class ImageOverlayCanvas:UIView
  {
    private PhotoOverlayCanvasViewModel _ViewModel;

    // Backgroung image and it's frame
    private RectF _BackgroundImageViewFrame;
    /// <summary>
    /// Set to null by DestroyBitmap; the UI-thread callback in SetBackgoundImageSize checks for
    /// that and skips.
    /// </summary>
    private ImageView _BackgroundImageView;
    private string _BackgroundImageFilename;

    // Sacling & moving model
    private PointF? _PreviousScreenPoint;
    /// <summary>
    /// Screen units per image pixel, set by CalcTargetSizeAndScale; the conversion methods multiply
    /// or divide by it.
    /// </summary>
    private float _Scale = 1;
    /// <summary>
    /// Last pinch factor seen; it is reset to 1 when a pinch starts and ends, so OnPinchScale can
    /// pass on the ratio between successive factors.
    /// </summary>
    private float _OldScale = 1;
    private Bitmap _BitmapPhoto;
    private ScaleGestureDetector _detector;
    private readonly ScaleListener _listener;
    /// <summary>
    /// Set when a pinch starts, so Down, Move, Up and Cancel are ignored until an Up arrives after
    /// a two-pointer PointerUp.
    /// </summary>
    private bool _SkipTouches;
    private bool _PinchJustEnded;

    public ImageOverlayCanvas(Context context) : base(context)
    {
      
      SetBackgroundColor(Color.Black);

      LayoutParameters = new RelativeLayout.LayoutParams(
        RelativeLayout.LayoutParams.MatchParent,
        RelativeLayout.LayoutParams.MatchParent
      );
      
      _BackgroundImageView = new ImageView(context);
      AddSubview(_BackgroundImageView);
      
      // The listener only raises events; the detector created next feeds it the touch stream.
      _listener = new ScaleListener();
      _listener.Scaled += listener_Scaled;
      _listener.ScaleStarted += listener_ScaleStarted;
      _listener.ScaleEnded += listener_ScaleEnded;
      _detector = new ScaleGestureDetector(context, _listener);
    }

    public PhotoOverlayCanvasViewModel ViewModel
    {
      get { return _ViewModel; }
      set
      {
        // Returning on the same instance keeps the handler from being subscribed twice.
        if (_ViewModel == value)
          return;

        if (_ViewModel != null)
        {
          // Detach from the old collection and drop its controls, so no control stays bound to a
          // stale model.
          _ViewModel.Overlays.CollectionChanged -= Overlays_CollectionChanged;

          foreach (var c in OverlayControls.ToList())
            c.RemoveFromSuperview();
        }

        _ViewModel = value;

        // A null Overlays leaves the canvas with no controls and no subscription.
        if (_ViewModel != null && _ViewModel.Overlays != null)
        {
          _ViewModel.Overlays.CollectionChanged += Overlays_CollectionChanged;

          foreach (var o in ViewModel.Overlays)
          {
            AddOverlayControl(o);
          }
        }
      }
    }

    public float ImageWidth { get; private set; }
    public float ImageHeight { get; private set; }

    /// <summary>
    /// Centre in image pixel coordinates, not screen coordinates.
    /// </summary>
    public PointF ImageCenterPoint => new PointF(ImageWidth / 2, ImageHeight / 2);

    /// <summary>
    /// Frame of the fitted image inside this view; it stays empty until the view has a non-empty
    /// Frame.
    /// </summary>
    public RectF ScreenBounds => _BackgroundImageViewFrame;

    public string BackgroundImageFilename
    {
      get{ return _BackgroundImageFilename; }
      set
      {
        if (_BackgroundImageFilename == value)
          return;


        _BackgroundImageFilename = value;
        // Clearing the bitmap makes SetBackgoundImageSize decode the new file; the size read below
        // lets the scale be computed before that decode.
        _BitmapPhoto = null;
        
          
        var size = ImageHelper.DecodeBitmapBoundsFromResource(new FileBitmapSource(value));
        SetImageSize((int) size.Width, (int) size.Height);
        SetBackgoundImageSize();
      }
    }

    public IEnumerable<OverlayControlBase> OverlayControls
    {
      // The background image view is not an OverlayControlBase, so only overlay controls are
      // returned.
      get { return
      Subviews.OfType<OverlayControlBase>(); }
    }

    public View ToolsPanel { get; set; }

    protected override void OnFrameChaged()
    {
      base.OnFrameChaged();

      SetBackgoundImageSize();
    }

    public override bool OnTouchEvent(MotionEvent e)
    {
      // Read-only canvases get default handling and start no transactions.
      if (ViewModel.IsReadonly)
        return base.OnTouchEvent(e);

      // The clip rect is computed lazily here, once the layout and ToolsPanel height are known.
      UpdateClipRectIfNeeded();

      // The detector sees every event, including ones skipped below, so it can still detect pinch
      // start and end.
      _detector.OnTouchEvent(e);

      var x = MeasureHelper.ConvertPixelsToDPI(e.GetX());
      var y = MeasureHelper.ConvertPixelsToDPI(e.GetY());
      var currentScreenPoint = new PointF(x, y);

      switch (e.Action)
      {
        case MotionEventActions.Down:

          if(_SkipTouches)
            return true;

          _ViewModel.HistoryTransactionManager.BeginTransaction();

          SelectOverlayIfNeded(currentScreenPoint);

          _PreviousScreenPoint = currentScreenPoint;

          break;

        case MotionEventActions.Move:

          if (_SkipTouches)
            return true;
          
          // Only single-finger drags move the overlay, and only after a Down has recorded a start
          // point.
          if(_PreviousScreenPoint.HasValue == true && e.PointerCount == 1)
            OnMove(_PreviousScreenPoint.Value, currentScreenPoint);

          // The point is updated even during multi-finger moves, so the next delta starts from the
          // latest position.
          _PreviousScreenPoint = currentScreenPoint;
          break;


        case MotionEventActions.Up:

          if (_SkipTouches)
          {
            // After a pinch, the final Up re-enables touches. It does not commit, because
            // ScaleEnded has already done so.
            if (_PinchJustEnded)
            {
              _SkipTouches = false;

            }
            return true;
          }
          _ViewModel.HistoryTransactionManager.CommitTransaction();

          _PreviousScreenPoint = null;
          break;

        case MotionEventActions.Cancel:

          if (_SkipTouches)
            return true;

          _ViewModel.HistoryTransactionManager.CommitTransaction();

          _PreviousScreenPoint = null;
          break;

        case MotionEventActions.PointerUp:

        case MotionEventActions.Pointer2Up:

        case MotionEventActions.Pointer3Up:
          // During a pointer-up, Android counts the lifting pointer too, so a count of 2 means one
          // of two pinch fingers was lifted.
          if (e.PointerCount == 2)
          {
            _PinchJustEnded = true;
          }
          break;
        default:
          // Other actions, such as PointerDown, are left to the base class.
          return base.OnTouchEvent(e);
      }

      return true;
    }

    private void Overlays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {

      // Add and Remove are handled alike: controls for old items are removed and controls for new
      // items are added.
      switch (e.Action) {
        case NotifyCollectionChangedAction.Add:
        case NotifyCollectionChangedAction.Remove:
          if (e.OldItems != null) {
            foreach (PhotoOverlayModelBase item in e.OldItems.Cast<PhotoOverlayModelBase>())
            {
              RemoveOverlayControl(item);
            }
          }

          if (e.NewItems != null) {
            foreach (PhotoOverlayModelBase item in e.NewItems.Cast<
              PhotoOverlayModelBase>()) {
              AddOverlayControl(item);
            }
          }
          break;

        case NotifyCollectionChangedAction.Reset:
          foreach(var c in OverlayControls.ToList())
            c.RemoveFromSuperview();
          break;
      }
    }

    private void OnMove(PointF previosScreenPoint, PointF currentScreenPoint)
    {

      // Both points are clamped to the image, so dragging past an edge gives no extra delta.
      // Example: with an image 1000 wide, a move from x 990 to a point mapping to 1010 becomes
      // 990→1000, a delta of 10.
      var previousImagePoint = ScreenPointToImageClipped(previosScreenPoint);
      var currentImagePoint = ScreenPointToImageClipped(currentScreenPoint);

      var deltaX = currentImagePoint.X - previousImagePoint.X;
      var deltaY = currentImagePoint.Y - previousImagePoint.Y;

      _ViewModel.MoveCurrentlyEditedOverlay(deltaX, deltaY);
    }

    #region Pinch&Zoom

    void listener_Scaled(object sender, ScaleGestureDetector.ScaleEventArgs scaleEventArgs)
    {
      OnPinchScale(scaleEventArgs.Detector.ScaleFactor);
    }

    void listener_ScaleStarted(object sender, ScaleGestureDetector.ScaleBeginEventArgs scaleEventArgs)
    {
      // A Down by the first finger may already have opened a transaction, so a second one is not
      // opened.
      if(_ViewModel.HistoryTransactionManager.IsTransactionStarted == false)
        _ViewModel.HistoryTransactionManager.BeginTransaction();

      _OldScale = 1;
      _SkipTouches = true;
    }

    void listener_ScaleEnded(object sender, ScaleGestureDetector.ScaleEndEventArgs scaleEventArgs)
    {
      _ViewModel.HistoryTransactionManager.CommitTransaction();

      
      _OldScale = 1;
    }

    #endregion

    #region Public Methods

    public void SetBitmap(Bitmap bitmap)
    {
      _BitmapPhoto = bitmap;
      if (_BitmapPhoto != null) {
        SetImageSize(bitmap.Width, bitmap.Height);

        SetBackgoundImageSize();
      }
    }
    
    /// <summary>
    /// Returns false for a null or empty path, or after logging an IOException; other exceptions
    /// propagate.
    /// </summary>
    public bool CompressIntoNewFile(string filePath)
    {
      if (string.IsNullOrEmpty(filePath))
        return false;

      
      try
      {
        using(var stream = System.IO.File.OpenWrite(filePath))
          _BitmapPhoto?.Compress(Bitmap.CompressFormat.Jpeg, Features.JPEG_QUALITY, stream);
        return true;
      }
      catch(System.IO.IOException ex) 
      {
        LogHelper.WarnException(ex);
        return false;
      }

    }

    /// <summary>
    /// Releases the drawable and the bitmap, then drops the image view, so later layout passes no
    /// longer show an image.
    /// </summary>
    public void DestroyBitmap()
    {
      if (_BackgroundImageView != null)
      {
        var drawable = _BackgroundImageView.Drawable;
        drawable?.Dispose();

        _BackgroundImageView.SetImageResource(0);
        _BackgroundImageView.SetImageBitmap(null);
        _BackgroundImageView = null;
      }

      if (_BitmapPhoto != null)
      {
        _BitmapPhoto.Recycle();
        _BitmapPhoto.Dispose();
        _BitmapPhoto = null;
      }


      GC.Collect();
    }

    public void RotateBitmap(int angleToRotateImage)
    {
      if (_BitmapPhoto == null)
        return;


      // Clearing the clip rect makes UpdateClipRectIfNeeded recompute it on the next touch from
      // the rotated dimensions.
      _ViewModel.OverlayClipRect = RectangleF.Empty;


      // Angles of 0 or below leave the bitmap as it is; only the clip rect is reset.
      if (angleToRotateImage > 0)
      {
        var matrix = new Matrix();
        matrix.PreRotate(angleToRotateImage);

        try
        {
          var prevBitmap = _BitmapPhoto;
          Bitmap newBitmap = Bitmap.CreateBitmap(_BitmapPhoto, 0, 0, _BitmapPhoto.Width, _BitmapPhoto.Height, matrix, false);
          newBitmap = newBitmap.Copy(Bitmap.Config.Argb8888, true);

          // SetBitmap then rebuilds the frame and scale from the rotated width and height, which
          // swap for 90 degrees.
          _BackgroundImageViewFrame = new RectF();
          SetBitmap(newBitmap);
          prevBitmap.Dispose();

          GC.Collect();
        }
        catch (Exception ex)
        {
          LogHelper.Warn("Picture rotating fails: {0}", ex);
        }
      }
    }

    private void OnPinchScale(float pinchScale)
    {
      // Passes on the ratio between successive factors. Example: factors 1.2 then 1.5 give 1.2/1 =
      // 1.2, then 1.5/1.2 = 1.25.
      var scale = pinchScale/_OldScale;

      _OldScale = pinchScale;

      _ViewModel.ScaleCurrentlyEditedOverlay(scale);

    }

    #endregion

    #region Internal Methods

    private void UpdateClipRectIfNeeded()
    {
      // Computed once, until RotateBitmap clears it.
      if(_ViewModel.OverlayClipRect.IsEmpty == false)
        return;

      // Maps the top edge of the tools panel into the image, so the clip excludes the image area
      // behind the panel. Example: image height 1000 and mapped y 800 give the clip (0, 0, width,
      // 800).
      var toolsHeight =
        MeasureHelper.ConvertPixelsToDPI(Height - ToolsPanel.Height);
      var clipY = ScreenPointToImageClipped(new PointF(0, toolsHeight)).Y;

      var imageHeight = ImageHeight;

      if (clipY < imageHeight)
        imageHeight = clipY;
      _ViewModel.OverlayClipRect = new RectangleF(0, 0, ImageWidth,
        imageHeight);

    }

    private void SelectOverlayIfNeded(PointF currentScreenPoint)
    {
      // The first control in subview order that accepts the point wins; if none accepts it, the
      // selection is unchanged.
      foreach (OverlayControlBase oc in OverlayControls)
      {
        if (oc.ShouldBeSelected(currentScreenPoint))
        {
          _ViewModel.SelectOverlay(oc.OverlayModel);
          break;
        }
      }
    }

    private void SetImageSize(int width, int height)
    {
      ImageWidth = width;
      ImageHeight = height;
    }

    private void SetBackgoundImageSize()
    {
      float viewWidth = 0;
      float viewHeight = 0;

      // An empty frame skips everything, including repositioning the overlay controls.
      if (Frame.IsEmpty)
        return;

      var targetWidth = Frame.Width;
      var targetHeight = 0f;
      CalcTargetSizeAndScale(out targetWidth, out targetHeight);


      // Centres the fitted image. Example: a 400x800 frame and a 400x300 target give offsets (0,
      // 250).
      viewWidth = (Frame.Width - targetWidth)/2;
      viewHeight = (Frame.Height - targetHeight)/2;

      _BackgroundImageViewFrame = new RectF(viewWidth, viewHeight, targetWidth, targetHeight);
      if(_BackgroundImageViewFrame.IsEmpty == false)
      {
        int sampleSizeX;
        int sampleSizeY;
        if (_BitmapPhoto == null) 
        {
          // Decode bounds follow the fitted orientation: 720x1280 when taller, otherwise 1280x720.
          var halfWidth = targetHeight > targetWidth ? 720 : 1280;
          var halfHeight = targetHeight > targetWidth ? 1280 : 720;
          _BitmapPhoto = ImageHelper.DecodeSampledBitmapFromResource(new FileBitmapSource(_BackgroundImageFilename), halfWidth, halfHeight, out sampleSizeX, out sampleSizeY);
          // If decoding fails, the method returns before updating the image view or the overlays.
          if (_BitmapPhoto == null)
            return;
          // Image size becomes the decoded bitmap's size, and _Scale is recomputed against it, so
          // coordinates are in decoded pixels.
          SetImageSize(_BitmapPhoto.Width, _BitmapPhoto.Height);
          CalcTargetSizeAndScale(out targetWidth, out targetHeight);
        }
        
        IocHelper.Get<IBackgroundThreadRunner>(null).RunOnUiThread(() => 
        { 
          if (_BackgroundImageView != null)
          {
            _BackgroundImageView.SetImageBitmap(_BitmapPhoto);
            _BackgroundImageView.SetFrame(_BackgroundImageViewFrame);
          }
        },"SetBackgoundImageSize");
      }
      

      // Overlay controls reposition themselves using the new _Scale and ScreenBounds.
      foreach (OverlayControlBase oc in OverlayControls)
      {
        oc.SetFrame();
      }
    }

    /// <summary>
    /// Fits by width first, then by height if the result is too tall. Example: a 1000x750 image in
    /// a 400x800 frame gives scale 0.4 and a 400x300 target. A 750x1000 image in a 400x300 frame
    /// gives height 533 &gt; 300, so the scale becomes 0.3 and the target 225x300.
    /// </summary>
    private void CalcTargetSizeAndScale(out float width, out float height)
    {
      width = Frame.Width;
      _Scale = width / ImageWidth;
      height = _Scale * ImageHeight;

      if(height > Frame.Height)
      {
        height = Frame.Height;
        _Scale = height  / ImageHeight;
        width = _Scale * ImageWidth;
      }
    }

    /// <summary>
    /// Only arrow and circle models get a control; any other model type throws.
    /// </summary>
    private OverlayControlBase CreateOverlayControl(PhotoOverlayModelBase overlayModel)
    {
      if (overlayModel == null)
        throw new ArgumentNullException("overlayModel");
      
     if (overlayModel is ArrowOverlayModel)
        return new ArrowOverlayControl(Context, this,
          (ArrowOverlayModel) overlayModel);

      if (overlayModel is CircleOverlayModel)
        return new CircleOverlayControl(Context, this,
          (CircleOverlayModel) overlayModel);

      throw new System.InvalidOperationException(string.Format(
        "{0} overlay is not supported", overlayModel.GetType()));
    }

    private void AddOverlayControl(PhotoOverlayModelBase overlayModel)
    {
      // Compares by reference, so a model that already has a control does not get a second one.
      var control = OverlayControls.FirstOrDefault(x => x.OverlayModel == overlayModel);

      if (control == null)
      {
        control = CreateOverlayControl(overlayModel);
        AddSubview(control);
      }
    }

    private void RemoveOverlayControl(PhotoOverlayModelBase overlayModel)
    {
      var control = OverlayControls.FirstOrDefault(x => x.OverlayModel == overlayModel);
      if (control != null)
        control.RemoveFromSuperview();
    }

    #region Coord conversion

    /// <summary>
    /// Clamps the point to the range 0..ImageWidth by 0..ImageHeight.
    /// </summary>
    public PointF ScreenPointToImageClipped(PointF screenPoint)
    {
      var imagePoint = ScreenPointToImage(screenPoint);

      
      if (imagePoint.X < 0)
        imagePoint.X = 0;
      else
        if (imagePoint.X > ImageWidth)
          imagePoint.X = ImageWidth;

      if (imagePoint.Y < 0)
        imagePoint.Y = 0;
      else
        if (imagePoint.Y > ImageHeight)
          imagePoint.Y = ImageHeight;

      return imagePoint;
    }

    /// <summary>
    /// Inverse of ImagePointToScreen. Example: left 0, top 250 and scale 0.4 map screen (200, 370)
    /// to image (500, 300).
    /// </summary>
    public PointF ScreenPointToImage(PointF screenPoint)
    {
      return new PointF(
        (screenPoint.X - ScreenBounds.Left)/_Scale,
        (screenPoint.Y - ScreenBounds.Top)/_Scale
      );
    }

    public PointF ImagePointToScreen(PointF imagePoint)
    {
      return new PointF(
        ScreenBounds.Left + imagePoint.X*_Scale,
        ScreenBounds.Top + imagePoint.Y*_Scale
      );
    }

    /// <summary>
    /// Size conversions only scale; no offset applies.
    /// </summary>
    public SizeF ScreenSizeToImage(SizeF screenSize)
    {
      return new SizeF(
        screenSize.Width/_Scale,
        screenSize.Height/_Scale
      );
    }

    public SizeF ImageSizeToScreen(SizeF imageSize)
    {
      return new SizeF(
        imageSize.Width*_Scale,
        imageSize.Height*_Scale
      );
    }

    #endregion

    #endregion
  }
}
