/*
 * Two concrete photo overlays: an arrow positioned by ArrowPoint and a circle positioned by
 * CenterPoint, each also holding the inherited Width. Move and Scale compute the clipped target
 * value once and pass do and undo lambdas to HistoryTransactionManagerHelper.Do. The do lambda
 * always sets that precomputed value, and the undo lambda restores the value captured beforehand.
 * ToImageOverlay turns a model into a PhotoOverlay, and the PhotoOverlay constructor overload
 * reads one back, so X, Y and Size make a round trip.
 */
using System;
using WellaVik.Common;
using WellaVik.Common.Drawings;
using OrmTest;

#region using

using System;
using System.Linq;
using System.Linq.Expressions;
using System;

#endregion

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media
{
	public class ArrowOverlayModel : PhotoOverlayModelBase
	{
		PointF _ArrowPoint;

		public ArrowOverlayModel(PhotoOverlayCanvasViewModel parentViewModel, int index, PointF arrowPoint, float width) :
			base(parentViewModel, index)
		{
			_ArrowPoint = arrowPoint;
			Width = width;
		}
		public ArrowOverlayModel(PhotoOverlayCanvasViewModel parentViewModel, int index, PhotoOverlay arrowImageOverlay) :
			this(parentViewModel, index, new PointF(arrowImageOverlay.X, arrowImageOverlay.Y), arrowImageOverlay.Size)
		{
			// Rejects a PhotoOverlay of any other type; the chained constructor has already run,
			// but the exception keeps the object from being returned.
			if (arrowImageOverlay.Type != PhotoOverlayType.Arrow)
				throw new InvalidOperationException();
		}

		public PointF ArrowPoint
		{
			get { return _ArrowPoint; }
			set
			{
				// Skips the change notification when the point is unchanged.
				if (_ArrowPoint.Equals(value))
					return;
				_ArrowPoint = value;
				OnPropertyChanged("ArrowPoint");
			}
		}

		/// <summary>
		/// The arrow's square box extends left and down from ArrowPoint: point (100, 50) with width
		/// 40 gives Left 60, Top 50, Right 100, Bottom 90.
		/// </summary>
		protected override RectangleF RectFromPoint(PointF point, float width)
		{
			return new RectangleF(point.X - width, point.Y, width, width);
		}

		public override void Move(float xOffset, float yOffset)
		{
			// The clipped new position is computed once, before the transaction runs, so the do
			// lambda always applies that same value.
			HistoryTransactionManagerHelper.Do(
				ParentViewModel.HistoryTransactionManager,
				new { OldPosition = ArrowPoint, NewPosition = ClipImagePoint(new PointF(ArrowPoint.X + xOffset, ArrowPoint.Y + yOffset)) },
				parameter => { ArrowPoint = parameter.NewPosition; },
				parameter => { ArrowPoint = parameter.OldPosition; }
				);
		}

		public override void Scale(float scaleFactor)
		{
			HistoryTransactionManagerHelper.Do(
				ParentViewModel.HistoryTransactionManager,
				new { ScaleFactor = scaleFactor, OldWidth = Width, NewWidth = ClipImageWidth(scaleFactor * Width) },
				parameter => { Width = parameter.NewWidth; },
				parameter => { Width = parameter.OldWidth; }
				);
		}

		/// <summary>
		/// The box grows only leftward and downward from ArrowPoint, so only the left and bottom
		/// edges are checked, and the width shrinks by the larger overshoot. Example: clip Left 0,
		/// ArrowPoint.X 30 and a requested width of 80 give Left -50, so the width becomes 30 and
		/// is then raised to the 40 floor.
		/// </summary>
		protected float ClipImageWidth(float width)
		{
			var newRect = RectFromPoint(ArrowPoint, width);

			float verticalDiff = 0f, horizDiff = 0f;
			if (newRect.Left < ParentViewModel.OverlayClipRect.Left)
			{
				horizDiff = ParentViewModel.OverlayClipRect.Left - newRect.Left;
			}
			if (newRect.Bottom >= ParentViewModel.OverlayClipRect.Bottom)
			{
				verticalDiff = newRect.Bottom - ParentViewModel.OverlayClipRect.Bottom;
			}
			float outDiff = Math.Max(verticalDiff, horizDiff);
			if (outDiff > 0)
			{
				width -= outDiff;

			}

			// The 40 minimum is applied after clipping, so it wins over the clip and the box can
			// still reach past the edge.
			if (width < 40f)
				width = 40f;


			return width;
		}

		public override PhotoOverlay ToImageOverlay()
		{
			return new PhotoOverlay
			{
				Type = PhotoOverlayType.Arrow,
				X = ArrowPoint.X,
				Y = ArrowPoint.Y,
				Size = Width
			};
		}
	}

	public class CircleOverlayModel : PhotoOverlayModelBase
	{
		PointF _CenterPoint;

		public CircleOverlayModel(PhotoOverlayCanvasViewModel parentViewModel, int index, PointF centerPoint, float width) :
			base(parentViewModel, index)
		{
			_CenterPoint = centerPoint;
			Width = width;
		}
		public CircleOverlayModel(PhotoOverlayCanvasViewModel parentViewModel, int index, PhotoOverlay circleImageOverlay) :
			this(parentViewModel, index, new PointF(circleImageOverlay.X, circleImageOverlay.Y), circleImageOverlay.Size)
		{
			if (circleImageOverlay.Type != PhotoOverlayType.Circle)
				throw new InvalidOperationException();
		}

		public PointF CenterPoint
		{
			get { return _CenterPoint; }
			set
			{
				if (_CenterPoint.Equals(value))
					return;
				_CenterPoint = value;
				OnPropertyChanged("CenterPoint");
			}
		}

		public override void Move(float xOffset, float yOffset)
		{
			HistoryTransactionManagerHelper.Do(
				ParentViewModel.HistoryTransactionManager,
				new { OldPosition = CenterPoint, NewPosition = ClipImagePoint(new PointF(CenterPoint.X + xOffset, CenterPoint.Y + yOffset)) },
				parameter => { CenterPoint = parameter.NewPosition; },
				parameter => { CenterPoint = parameter.OldPosition; }
				);
		}

		public override void Scale(float scaleFactor)
		{
			HistoryTransactionManagerHelper.Do(
				ParentViewModel.HistoryTransactionManager,
				new { ScaleFactor = scaleFactor, OldWidth = Width, NewWidth = ClipImageWidth(scaleFactor * Width) },
				parameter => { Width = parameter.NewWidth; },
				parameter => { Width = parameter.OldWidth; }
				);
		}

		/// <summary>
		/// Each axis checks only one side, left before right and top before bottom. The overshoot
		/// found is doubled, and the larger of the two is subtracted. Example: clip Left 0, box
		/// Left -5 and width 100 give horizDiff 10 and a new width of 90.
		/// </summary>
		protected float ClipImageWidth(float width)
		{
			var newRect = RectFromPoint(CenterPoint, width);

			float verticalDiff = 0f, horizDiff = 0f;
			if (newRect.Left < ParentViewModel.OverlayClipRect.Left)
			{
				horizDiff = (ParentViewModel.OverlayClipRect.Left - newRect.Left) * 2;
			}
			else if (newRect.Right >= ParentViewModel.OverlayClipRect.Right)
			{
				horizDiff = (newRect.Right - ParentViewModel.OverlayClipRect.Right) * 2;
			}
			if (newRect.Top < ParentViewModel.OverlayClipRect.Top)
			{
				verticalDiff = (ParentViewModel.OverlayClipRect.Top - newRect.Top) * 2;
			}
			else if (newRect.Bottom >= ParentViewModel.OverlayClipRect.Bottom)
			{
				verticalDiff = (newRect.Bottom - ParentViewModel.OverlayClipRect.Bottom) * 2;
			}
			float outDiff = Math.Max(verticalDiff, horizDiff);
			if (outDiff > 0)
			{
				width -= outDiff;

			}
			// Same 40 floor as the arrow, applied after clipping.
			if (width < 40f)
				width = 40f;

			return width;
		}

		/// <summary>
		/// Stores the center as X and Y, which the PhotoOverlay constructor overload reads back as
		/// CenterPoint.
		/// </summary>
		public override PhotoOverlay ToImageOverlay()
		{
			return new PhotoOverlay
			{
				Type = PhotoOverlayType.Circle,
				X = CenterPoint.X,
				Y = CenterPoint.Y,
				Size = Width
			};
		}
	}
}
