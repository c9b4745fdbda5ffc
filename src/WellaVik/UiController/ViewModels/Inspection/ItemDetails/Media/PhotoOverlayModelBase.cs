/*
 * Base for one marker drawn on a photo. It holds the marker's position number, badge and selection
 * flags and a width, each raising change notification only on a real change. Subclasses implement
 * moving, scaling and conversion to a stored PhotoOverlay, and they can use ClipImagePoint to keep
 * a square of side Width around a point inside the parent canvas's OverlayClipRect.
 */
using System;
using WellaVik.Common;
using WellaVik.Common.Drawings;
using WellaVik.UiController.Models.Base;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media
{
    public abstract class PhotoOverlayModelBase : ModelBase
    {
        #region Fields

        protected const float MIN_WIDTH = 40f;

        bool _ShowIndex;
        bool _IsSelected;
        float _Width;

        #endregion //Fields

        #region Constructors

        protected PhotoOverlayModelBase(PhotoOverlayCanvasViewModel parentViewModel, int index)
        {
            ParentViewModel = parentViewModel;
            Index = index;
        }

        #endregion //Constructors

        #region Properties

        public PhotoOverlayCanvasViewModel ParentViewModel { get; private set; }
        public int Index { get; private set; }

        public bool ShowIndex
        {
            get => _ShowIndex;

            // The internal setter lets the canvas view model turn badges on and off as the overlay
            // count crosses one.
            internal set
            {
                if (_ShowIndex == value) return;

                _ShowIndex = value;
                OnPropertyChanged(nameof(ShowIndex));
            }
        }

        public bool IsSelected
        {
            get => _IsSelected;

            internal set
            {
                if (_IsSelected == value) return;

                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public float Width
        {
            get => _Width;

            set
            {
                if (_Width == value) return;

                _Width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Gives a square of side width centered on the point: point (100, 100) with width 40 gives
        /// left 80 and top 80. It is virtual so subclasses can supply another shape.
        /// </summary>
        protected virtual RectangleF RectFromPoint(PointF point, float width)
        {
            return new RectangleF(point.X - width / 2, point.Y - width / 2, width, width);
        }

        /// <summary>
        /// Shifts the point, axis by axis, so its square lies inside the clip rect: with clip left
        /// 0 and a square whose left edge is at -10, X moves right by 10. When the square is wider
        /// than the rect, the left edge takes precedence over the right.
        /// </summary>
        protected PointF ClipImagePoint(PointF point)
        {
            var rect = RectFromPoint(point, Width);

            if (rect.Left < ParentViewModel.OverlayClipRect.Left)
            {
                point.X += (ParentViewModel.OverlayClipRect.Left - rect.Left);
            }
            else if (rect.Right >= ParentViewModel.OverlayClipRect.Right)
            {
                point.X -= rect.Right - ParentViewModel.OverlayClipRect.Right;
            }

            if (rect.Top < ParentViewModel.OverlayClipRect.Top)
            {
                point.Y += ParentViewModel.OverlayClipRect.Top - rect.Top;
            }
            else if (rect.Bottom >= ParentViewModel.OverlayClipRect.Bottom)
            {
                point.Y -= rect.Bottom - ParentViewModel.OverlayClipRect.Bottom;
            }

            return point;
        }

        public abstract void Move(float xOffset, float yOffset);
        public abstract void Scale(float scaleFactor);
        public abstract PhotoOverlay ToImageOverlay();

        #endregion //Methods
    }
}
