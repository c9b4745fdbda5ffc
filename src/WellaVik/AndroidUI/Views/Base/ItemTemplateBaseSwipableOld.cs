/*
 * Adds touch handling to item templates: a press highlight that only the touch handler can change,
 * and sorting a finished touch into a horizontal swipe, a tap or nothing. Down records the start
 * point. On Up, a horizontal move beyond 30 pixels is offered to OnSwipe, and a touch whose
 * vertical move stays within 30 pixels is offered to OnPress. Dragging outside the view clears the
 * highlight and makes the next Up skip both handlers. Events pass to the base handler unless
 * OnSwipe or OnPress returns true.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace WellaVik.AndroidUI.Views.Base
{
    public abstract class ItemTemplateBaseSwipableOld<TItemModel> : ItemTemplateBaseOld<TItemModel> where TItemModel : class
    {
        private IAttributeSet _Attrs;
        /// <summary>
        /// Start coordinates from Down in raw screen pixels; null when no gesture is pending.
        /// </summary>
        private float? _OldTouchX;
        private float? _OldTouchY;
        /// <summary>
        /// Set when the finger leaves the view, so the next Up skips swipe and press handling.
        /// </summary>
        private bool _PreloadHasBeenCancelled;
        private const int TouchTolerance = 30;
        /// <summary>
        /// Starts true, so any assignment to Pressed outside SetIsPressedInternal is ignored.
        /// </summary>
        private bool _SuppressIsPressedChange = true;

        protected ItemTemplateBaseSwipableOld(Context context, IAttributeSet attrs, int layoutResourceId): base(context, attrs, layoutResourceId)
        {}

        public override bool Pressed
        {
            get { return base.Pressed; }
            set
            {
                if (_SuppressIsPressedChange)
                    return;

                base.Pressed = value;
            }
        }

        /// <summary>
        /// Opens the gate for this one assignment only; finally closes it even if the setter
        /// throws. The MotionEvent is not used here but is passed on to overrides.
        /// </summary>
        protected virtual void SetIsPressedInternal(bool value, MotionEvent e)
        {
            try
            {
                _SuppressIsPressedChange = false;
                Pressed = value;
            }
            finally
            {
                _SuppressIsPressedChange = true;
            }
        }

        #region handling touch

        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _OldTouchX = e.RawX;
                    _OldTouchY = e.RawY;
                    SetIsPressedInternal(true, e);
                    break;
                case MotionEventActions.Move:
                    {
                        float x = e.GetX();
                        float y = e.GetY();
                        // GetX and GetY are relative to this view, so this checks whether the
                        // finger has left its bounds; on a view 200 wide, an x of -5 or 210
                        // cancels.
                        if (x < 0 || x > Width || y < 0 || y > Height)
                        {
                            _PreloadHasBeenCancelled = true;
                            // Jumps into the Cancel branch to clear the highlight; because the
                            // action is Move, that branch keeps _PreloadHasBeenCancelled set.
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                case MotionEventActions.Up:
                    SetIsPressedInternal(false, e);
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        // just dismiss preload animation. Do not process action
                    }
                    else
                    {
                        // Start minus end is positive when the finger moved left: Down at 300 and
                        // Up at 250 is a 50-pixel move over the tolerance, which calls
                        // OnSwipe(true).
                        if (_OldTouchX.HasValue && Math.Abs(_OldTouchX.Value - e.RawX) > TouchTolerance)
                            if (OnSwipe((_OldTouchX.Value - e.RawX) > 0))
                            {
                                _OldTouchX = null;
                                _OldTouchY = null;
                                return true;
                            }

                        // Also reached when OnSwipe declines a horizontal move, so a sideways drag
                        // with little vertical movement can still count as a press.
                        if (!_OldTouchY.HasValue || !(Math.Abs(_OldTouchY.Value - e.RawY) > TouchTolerance))
                        {
                            if (e.Action != MotionEventActions.Cancel && OnPress(e))
                                return true;
                        }

                        // Start points are cleared only when neither handler took the event; a
                        // consumed press leaves them until the next Down overwrites them.
                        _OldTouchX = null;
                        _OldTouchY = null;
                    }
                    break;
                case MotionEventActions.Cancel:
                    SetIsPressedInternal(false, e);
                    // A real Cancel clears the flag, while a Move routed here by goto keeps it for
                    // the coming Up.
                    if (e.Action == MotionEventActions.Cancel)
                        _PreloadHasBeenCancelled = false;
                    break;
            }

            // Events that OnSwipe or OnPress did not consume, including every Down and Move, go to
            // the base handler.
            return base.OnTouchEvent(e);
        }

        #endregion
    }
}
