/*
 * Android view that captures a handwritten signature as polylines, optionally over a previously
 * saved bitmap, and can render the result to a cropped image. Touch input flows from OnTouchEvent
 * into StartLine, AddPointToCurrentlyEditedLine and EndLine, which build PolyLine objects in
 * _Lines and invalidate the view so OnDraw repaints through DrawOnCanvas. CreateImage reuses
 * DrawOnCanvas on an offscreen bitmap, with the crop area computed by SignatureCanvasHelpers.
 * SetImage and SetupSavedPolylines restore saved state, and Clear resets everything through Init.
 * _Width and _Height, set in OnLayout, feed both drawing and cropping, so they are zero until the
 * view has been laid out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using WellaVik.Android.Common.Helpers;
using WellaVik.UiController;

using WellaVik.Common.Drawings;
using WellaVik.AndroidUI.Controls;
using PointF = WellaVik.Common.Drawings.PointF;
using Color = Android.Graphics.Color;

namespace WellaVik.AndroidUI.Views.NewInspection
{
    public class SignatureDrawingControl : View
    {
        #region PolyLine

        /// <summary>
        /// One stroke, kept both as a point list and as an Android Path that is extended as points
        /// arrive.
        /// </summary>
        public class PolyLine : IPolyLine
        {
            /// <summary>
            /// Stays null until the first point is added; Draw skips a null path.
            /// </summary>
            private Path _Path;

            public IList<PointF> Points { get; set; }

            public PolyLine()
            {
                Points = new List<PointF>();
            }

            public PolyLine(PointF firstPoint)
            {
                Points = new List<PointF>();
                AddPoint(firstPoint);
            }

            /// <summary>
            /// Keeps the given list itself as Points, so later AddPoint calls append to the
            /// caller's list. Unlike AddPoint, it does not drop duplicate points.
            /// </summary>
            public PolyLine(IList<PointF> points)
            {
                if (points == null)
                {
                    Points = new List<PointF>();
                }
                else
                {
                    Points = points;
                    _Path = new Path();
                    bool first = true;
                    foreach (PointF pointF in points)
                    {
                        if (first)
                        {
                            first = false;
                            _Path.MoveTo(pointF.X, pointF.Y);
                        }
                        else
                        {
                            _Path.LineTo(pointF.X, pointF.Y);
                        }
                    }
                }
            }

            /// <summary>
            /// A single point becomes a dot of radius 2, since a path holding only a MoveTo has no
            /// segment to stroke.
            /// </summary>
            public void Draw(Canvas canvas, Paint paint)
            {
                if (Points.Count == 1)
                {
                    PointF pointF = Points[0];
                    canvas.DrawCircle(pointF.X, pointF.Y, 2, paint);
                }
                else
                {
                    if (_Path != null)
                    {
                        canvas.DrawPath(_Path, paint);
                    }
                }
            }

            public void AddPoint(PointF point)
            {
                // Compares against every earlier point in the stroke, not just the last one, so
                // revisiting a spot drops the point. For example, (1,1), (2,2), (1,1) yields a
                // path from (1,1) to (2,2) only. The cost of this check grows with stroke length.
                if (Points.Any(x => x.X == point.X && x.Y == point.Y))
                {
                    return;
                }

                if (_Path == null)
                {
                    _Path = new Path();
                    _Path.MoveTo(point.X, point.Y);
                }
                else
                {
                    _Path.LineTo(point.X, point.Y);
                }

                Points.Add(point);
            }

            public void End()
            {
            }

        }
        #endregion

        #region Members
        
        private Paint _LinePaint;
        private Paint _ClearPaint;
        private Paint _HighlightClearPaint;
        private Paint _AxysPaint;
        private Bitmap _Picture;

        /// <summary>
        /// Pixel offsets for the guide line: 30 dp above the bottom edge and 20 dp in from each
        /// side.
        /// </summary>
        private float _AxysBottomPadding = MeasureHelper.ConvertDPIToPixels(30);
        private float _AxysSidePadding = MeasureHelper.ConvertDPIToPixels(20);

        private IList<PolyLine> _Lines;
        private PolyLine _CurrentlyEditedLine;

        /// <summary>
        /// Destination of _Picture in view coordinates; also passed into the crop calculation.
        /// </summary>
        private RectangleF _ImageRect;

        private int _Width;
        private int _Height;

        #endregion

        #region Constructors

        public SignatureDrawingControl(Context context)
            : base(context)
        {
            Init();
        }

        /// <summary>
        /// Only this constructor clips the view to a rounded outline with radius 15.
        /// </summary>
        public SignatureDrawingControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();

            OutlineProvider = new CmViewOutlineProvider
            {
                CornerRadius = 15f
            };
            ClipToOutline = true;
        }

        
        /// <summary>
        /// Set by drawing and by Clear; SetImage resets it to false after loading a file.
        /// </summary>
        public bool HasChanges { get; private set; }

        public bool IsDrawn { get; private set; }

        /// <summary>
        /// False after Clear, because Init drops both the picture and all strokes.
        /// </summary>
        public bool IsSomethingDrawn { get { return _Picture != null || _Lines.Any(); } }

        public bool IsReadonly { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the live list; SetupSavedPolylines replaces it, so references held across that
        /// call go stale.
        /// </summary>
        public IList<PolyLine> Lines
        {
            get { return _Lines; }
        }

        #endregion

        #region Overrides
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            _Width = right - left;
            _Height = bottom - top;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawOnCanvas(canvas, new RectangleF(0, 0, _Width, _Height), true);
        }

        #endregion

        public event System.EventHandler TouchStartedEvent;

        /// <summary>
        /// In read-only mode only the base handling runs. TouchStartedEvent fires on every handled
        /// event, moves included, not just on the first touch. Returning true for Down is what
        /// keeps the later Move and Up events of the gesture coming.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            bool baseResult = base.OnTouchEvent(e);

            if (IsReadonly)
            {
                return baseResult;
            }

            TouchStartedEvent?.Invoke(this, EventArgs.Empty);

            // Any action other than these four, such as a second finger's pointer events, falls
            // through to the base result.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    StartLine(new PointF(e.GetX(), e.GetY())); 
                    return true;

                case MotionEventActions.Up:
                    EndLine();
                    return true;

                case MotionEventActions.Move:
                    AddPointToCurrentlyEditedLine(new PointF(e.GetX(), e.GetY()));
                    return true;

                case MotionEventActions.Cancel:
                    EndLine();
                    return true;
            }

            return baseResult;
        }

        #region Implementations

        /// <summary>
        /// Restores the empty state and is shared by the constructors and Clear. It leaves
        /// HasChanges and IsDrawn untouched, so callers set those themselves.
        /// </summary>
        private void Init()
        {
            _Picture = null;

            _HighlightClearPaint = new Paint();
            _HighlightClearPaint.Color = Color.Argb(255, 128, 255, 128);

            _ClearPaint = new Paint();
            _ClearPaint.Color = Color.White;

            _Lines = new List<PolyLine>();
            _CurrentlyEditedLine = null;

            _LinePaint = new Paint();
            _LinePaint.Color = Color.Black;
            _LinePaint.StrokeWidth = 5;
            _LinePaint.SetStyle(Paint.Style.Stroke);

            _AxysPaint = new Paint();
            
            _AxysPaint.Color = Color.Argb(80, 128, 128, 128);            
            _AxysPaint.StrokeWidth = 2;
            _AxysPaint.SetStyle(Paint.Style.Stroke);

            this.Invalidate();
        }

        /// <summary>
        /// Paint order matters: white background first, then the picture, then strokes, then the
        /// guide line. The white fill extends 10 px past the rectangle on each side so its edges
        /// are covered.
        /// </summary>
        private void DrawOnCanvas(Canvas canvas, RectangleF cleaRect, bool drawAxys)
        {
            canvas.DrawRect(cleaRect.Left - 10, cleaRect.Top - 10, cleaRect.Right + 10, cleaRect.Bottom + 10, _ClearPaint);

            if (_Picture != null)
            {
                // The whole bitmap is stretched into _ImageRect, with coordinates truncated to
                // integers.
                canvas.DrawBitmap(_Picture, new Rect(0, 0, _Picture.Width, _Picture.Height), new Rect((int)_ImageRect.Left, (int)_ImageRect.Top, (int)_ImageRect.Right, (int)_ImageRect.Bottom), null);
            }

            foreach (PolyLine polyLine in _Lines)
            {
                polyLine.Draw(canvas, _LinePaint);
            }

            if (drawAxys)
            {
                // Placed from the view size rather than cleaRect, which is why CreateImage turns
                // it off.
                canvas.DrawLine(_AxysSidePadding, _Height - _AxysBottomPadding, _Width - _AxysSidePadding, _Height - _AxysBottomPadding, _AxysPaint);
            }
        }

        /// <summary>
        /// A Down that arrives while a stroke is still open closes that stroke first.
        /// </summary>
        private void StartLine(PointF point)
        {
            if (_CurrentlyEditedLine != null)
            {
                EndLine();
            }

            HasChanges = true;
            IsDrawn = true;
            _CurrentlyEditedLine = new PolyLine(point);
            _Lines.Add(_CurrentlyEditedLine);

        }

        private void EndLine()
        {
            if (_CurrentlyEditedLine != null)
            {
                _CurrentlyEditedLine.End();
                _CurrentlyEditedLine = null;
            }

            this.Invalidate();
        }

        /// <summary>
        /// A Move with no open stroke, for example after a Cancel, starts a new stroke at that
        /// point.
        /// </summary>
        private void AddPointToCurrentlyEditedLine(PointF point)
        {
            if (_CurrentlyEditedLine == null)
            {
                StartLine(point);
            }
            else
            {
                _CurrentlyEditedLine.AddPoint(point);
            }

            HasChanges = true;
            IsDrawn = true;
            this.Invalidate();
        }

        /// <summary>
        /// The out rect is the crop area in view coordinates before scaling, which suits passing it
        /// back to SetImage. The scale maps the longer side to 640 px before the helpers adjust the
        /// size. For example, a 400×200 crop gives a scale of 1.6 and a bitmap of about 640×320.
        /// </summary>
        public Bitmap CreateImage(out RectangleF rect)
        {
            RectangleF cropArea = SignatureCanvasHelpers.GetCropArea(_Width, _Height, _ImageRect, _Lines.Cast<IPolyLine>());
            cropArea = SignatureCanvasHelpers.CorrectSizes(cropArea);

            rect = cropArea;

            float scale = 1;
            if (rect.Width > rect.Height)
            {
                scale = 640 / cropArea.Width;
            }
            else
            {
                scale = 640 / cropArea.Height;
            }

            cropArea = SignatureCanvasHelpers.ScaleRect(cropArea, scale);
            cropArea = SignatureCanvasHelpers.CorrectSizes(cropArea);

            Bitmap image = Bitmap.CreateBitmap((int)cropArea.Width, (int)cropArea.Height, Bitmap.Config.Argb8888);
            using (Canvas canvas = new Canvas(image))
            {
                canvas.Scale(scale, scale);
                canvas.Translate(-cropArea.Left, -cropArea.Top);

                // The crop rect serves as the clear area, and the guide line is left out of the
                // exported image.
                DrawOnCanvas(canvas, rect, false);
            }

            return image;
        }

        public void Clear()
        {
            IsDrawn = false;
            HasChanges = true; // Need to delete what we had...
            Init();
        }

        /// <summary>
        /// Clear runs first, so any existing strokes are discarded. With an empty name, HasChanges
        /// stays true as Clear left it. A loaded file counts as unchanged, and a zero-sized rect
        /// takes the bitmap's size while keeping its Left and Top.
        /// </summary>
        public void SetImage(string fileName, RectangleF rect)
        {
            Clear();
            if (String.IsNullOrEmpty(fileName))
            {
                _Picture = null;
                _ImageRect = RectangleF.Empty;
            }
            else
            {
                _Picture = BitmapFactory.DecodeFile(fileName);

                if (_Picture != null && (rect.Width == 0 || rect.Height == 0))
                {
                    rect = new RectangleF(rect.Left, rect.Top, _Picture.Width, _Picture.Height);
                }
                _ImageRect = rect;
                HasChanges = false;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Replaces the strokes without invalidating the view or touching HasChanges or IsDrawn;
        /// each inner list is kept by its PolyLine.
        /// </summary>
        public void SetupSavedPolylines(List<List<PointF>> polyLines)
        {
            this._Lines = polyLines.Select(x => new PolyLine(x)).ToList();
        }
        #endregion
    }
}
