/*
 * Scroll view that detects horizontal swipes while keeping vertical scrolling.
 * OnInterceptTouchEvent follows each gesture from Down. Mostly vertical movement drops tracking,
 * while a horizontal move past the tolerance starts a swipe that then reports Started,
 * OffsetChanged, Complete or Cancel. Each report goes first to SwipeEvent subscribers. Unless one
 * of them sets Handled, the report then goes down the view tree to the ISwipableView under the
 * finger, which stays captured until the swipe ends. While a swipe runs, OnTouchEvent stops the
 * base scrolling.
 */
using System;
using Android.Views;
using WellaVik.AndroidUI.Controls.Virtualized;
using App3.Interfaces;
using Android.Util;
using WellaVik.Android.Common.Helpers;
using Android.Graphics;

namespace App3.Controls.Virtualized
{
    public class SwipableCustomScrollView : CustomScrollView
    {
        bool _SwipeStarted;
        /// <summary>
        /// Down position of the gesture being tracked. -1 means no tracking, either after vertical
        /// movement or after the gesture ends.
        /// </summary>
        float _LastTouchDownX = -1;
        float _LastTouchDownY = -1;

        /// <summary>
        /// Minimum horizontal distance, in dp, before a swipe can start.
        /// </summary>
        float _SwipeTolerance = 14;
        /// <summary>
        /// Pixel form of _SwipeTolerance; 0 means it has not been computed yet.
        /// </summary>
        int _SwipeTolerancePix;

        /// <summary>
        /// The horizontal distance must exceed this multiple of the vertical distance for a swipe
        /// to start.
        /// </summary>
        public float SwipeAspect
        {
            get; set;
        } = 1.1f;

        /// <summary>
        /// When false, swipe reports reach only SwipeEvent subscribers.
        /// </summary>
        public bool HandleSwipeOnDescendants
        {
            get; set;
        } = true;


        public SwipableCustomScrollView(Android.Content.Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public float SwipeTolerance
        {
            get { return _SwipeTolerance ; }
            set
            {
                if (_SwipeTolerance == value)
                {
                    return;
                }

                _SwipeTolerance = value;
                // Cleared so the pixel value is recomputed from the new dp value on the next read.
                _SwipeTolerancePix = 0;
            }
        }

        private int SwipeTolerancePix
        {
            get
            {
                // Computed lazily on first use; a conversion result of 0 is recomputed on every
                // read.
                if (_SwipeTolerancePix == 0)
                {
                    _SwipeTolerancePix = (int)MeasureHelper.ConvertDPIToPixels(SwipeTolerance);
                }

                return _SwipeTolerancePix;
            }
        }

        public event EventHandler<View.TouchEventArgs> BeforeTouchDispatched;

        /// <summary>
        /// Result of the last base.OnTouchEvent. It tells OnTouchEvent whether the base scroll view
        /// was handling the gesture when a swipe began.
        /// </summary>
        bool _LastOnTouchEventResult;
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if(BeforeTouchDispatched != null)
            {
                View.TouchEventArgs args = new View.TouchEventArgs(false, e);
                BeforeTouchDispatched(this, args);
                // A subscriber that sets Handled consumes the event, so neither this view nor its
                // children receive it.
                if (args.Handled)
                {
                    return true;
                }
            }

            return base.DispatchTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    _LastTouchDownX = ev.GetX();
                    _LastTouchDownY = ev.GetY();
                    break;
                case MotionEventActions.Move:
                    // Move events are only examined while a Down position is tracked.
                    if (_LastTouchDownX >= 0 && _LastTouchDownY >= 0)
                    {
                        float curX = ev.GetX();

                        if (!_SwipeStarted)
                        {
                            float curY = ev.GetY();
                            var startSwipe = ShouldStartSwipe(_LastTouchDownX, curX, _LastTouchDownY, curY);
                            // null means the direction is not decided yet, so the base intercept
                            // logic runs as usual.
                            if (!startSwipe.HasValue)
                            {
                                break;
                            }

                            if (startSwipe.Value)
                            {
                                _SwipeStarted = true;
                                OnStartSwipe(ev, _LastTouchDownX, curX);
                            }
                            else
                            {
                                // A vertical gesture is reported as cancelled, and tracking stops
                                // until the next Down.
                                OnCancelSwipe(ev, _LastTouchDownX, curX);
                                _LastTouchDownX = -1;
                                _LastTouchDownY = -1;
                                break;
                            }
                        }

                        OnSetSwipeOffset(ev, _LastTouchDownX, curX);
                        // Returning false here skips the base intercept, so the scroll view cannot
                        // take over the gesture while a swipe runs.
                        return false;
                    }
                    break;
                case MotionEventActions.Up:
                    {
                        if (_SwipeStarted)
                        {
                            float upX = ev.GetX();
                            OnCompleteSwipe(ev, _LastTouchDownX, upX);
                        }

                        _LastTouchDownX = -1;
                        _LastTouchDownY = -1;

                        if (_SwipeStarted)
                        {
                            _SwipeStarted = false;
                            // Returning true intercepts the Up, so the child receives Cancel
                            // instead of Up and a swipe does not end as a click.
                            return true;
                        }
                    }
                    break;

                case MotionEventActions.Cancel:
                    {
                        if (_SwipeStarted)
                        {
                            float curX = ev.GetX();
                            // A gesture cancelled by the system ends a running swipe as a
                            // cancelled swipe.
                            OnCancelSwipe(ev, _LastTouchDownX, curX);
                            _SwipeStarted = false;
                        }

                        _LastTouchDownX = -1;
                        _LastTouchDownY = -1;
                    }
                    break;
            }

            return base.OnInterceptTouchEvent(ev);
        }

        
        public override bool OnTouchEvent(MotionEvent e)
        {
            // While swiping, the scroll view must not scroll. If the base was handling the
            // gesture, it gets one Cancel, made by overwriting this event's action, and no later
            // events.
            if (_SwipeStarted)
            {
                if (_LastOnTouchEventResult)
                {
                    e.Action = MotionEventActions.Cancel;
                    base.OnTouchEvent(e);
                    _LastOnTouchEventResult = false;
                }

                return false;
            }

            _LastOnTouchEventResult = base.OnTouchEvent(e);
            return _LastOnTouchEventResult;
        }


        /// <summary>
        /// Returns true to start a swipe, false for vertical movement and null when still
        /// undecided. With a tolerance of 28 px: dx 40, dy 20 gives true, since 40 &gt; 28 and 40
        /// &gt; 1.1 × 20 = 22; dx 20, dy 19 gives null, since 20 &lt; 20.9; dx 10, dy 15 gives
        /// false.
        /// </summary>
        protected virtual bool? ShouldStartSwipe(float lastTouchDownX, float currentX, float lastTouchDownY, float currentY)
        {
            float distX = Math.Abs(currentX - lastTouchDownX);
            float distY = Math.Abs(currentY - lastTouchDownY);

            if (distY > distX)
            {
                // Tracking is reset here as well, so a vertical gesture stops being examined.
                _LastTouchDownX = -1;
                _LastTouchDownY = -1;
                return false;
            }

            if (distX > SwipeTolerancePix && distX > SwipeAspect * distY)
            {
                return true;
            }

            return null;
        }

        protected virtual void OnStartSwipe(MotionEvent originalTouchEvent, float lastTouchDownX, float currentX)
        {
            SwipeEventArgs args = new SwipeEventArgs(originalTouchEvent, SwipeAction.Started, lastTouchDownX, currentX);
            OnSwipeEvent(args);
        }

        protected virtual void OnSetSwipeOffset(MotionEvent originalTouchEvent, float lastTouchDownX, float currentX)
        {
            SwipeEventArgs args = new SwipeEventArgs(originalTouchEvent, SwipeAction.OffsetChanged, lastTouchDownX, currentX);
            OnSwipeEvent(args);
        }

        protected virtual void OnCancelSwipe(MotionEvent originalTouchEvent, float lastTouchDownX, float currentX)
        {
            SwipeEventArgs args = new SwipeEventArgs(originalTouchEvent, SwipeAction.Cancel, lastTouchDownX, currentX);
            OnSwipeEvent(args);
        }

        protected virtual void OnCompleteSwipe(MotionEvent originalTouchEvent, float lastTouchDownX, float currentX)
        {
            SwipeEventArgs args = new SwipeEventArgs(originalTouchEvent, SwipeAction.Complete, lastTouchDownX, currentX);
            OnSwipeEvent(args);
        }

        public event EventHandler<SwipeEventArgs> SwipeEvent;

        /// <summary>
        /// Subscribers get the report first. Otherwise it goes to the captured descendant or,
        /// failing that, to a hit test starting at the first child.
        /// </summary>
        protected virtual void OnSwipeEvent(SwipeEventArgs e)
        {
            if(SwipeEvent != null)
            {
                SwipeEvent(this, e);
                if(e.Handled)
                {
                    return;
                }
            }

            if(HandleSwipeOnDescendants && ChildCount > 0)
            {
                View child = GetChildAt(0);
                float x = e.CurrentX;
                float y = e.OriginalTouchEvent.GetY();
                // y is moved into content coordinates by adding the scroll position; x is used as
                // reported.
                y += ScrollY;

                if(_CapturedSwipableDescendant != null)
                {
                    // A new swipe starts a fresh hit test instead of reusing the previously
                    // captured view.
                    if(e.Action == SwipeAction.Started)
                    {
                        _CapturedSwipableDescendant = null;
                    }
                    else
                    {
                        // Walks up from the captured view. Reaching this view confirms the
                        // captured view is still in this tree, so it gets the report directly
                        // without a hit test. It is released once the swipe completes or is
                        // cancelled.
                        for (View i = (View)_CapturedSwipableDescendant; i != null; i = (View)i.Parent)
                        {
                            if (i == this)
                            {
                                _CapturedSwipableDescendant.OnSwipeEvent(e);
                                if (e.Action == SwipeAction.Complete || e.Action == SwipeAction.Cancel)
                                {
                                    _CapturedSwipableDescendant = null;
                                }
                                return;
                            }

                            x -= i.Left;
                            y -= i.Top;
                        }

                        // The captured view is no longer below this view, so it is dropped and a
                        // new hit test runs.
                        _CapturedSwipableDescendant = null;
                    }
                }

                ProcessSwipeOnDescendant(child, e, x, y);
            }
        }

        /// <summary>
        /// Descendant that accepted the current swipe; it receives every further report until
        /// Complete or Cancel.
        /// </summary>
        ISwipableView _CapturedSwipableDescendant;

        /// <summary>
        /// Depth-first hit test. desc is offered the report first. If it declines, each visible
        /// child whose bounds strictly contain (x, y) is tried in child order, with the point
        /// shifted into that child. For example, (120, 300) in a child at Left 100 and Top 250
        /// becomes (20, 50). The first view that returns true is captured and ends the search, and
        /// a point exactly on a child's edge misses that child.
        /// </summary>
        protected virtual bool ProcessSwipeOnDescendant(View desc, SwipeEventArgs e, float x, float y)
        {
            ISwipableView descSwipable = desc as ISwipableView;
            bool processed = false;

            if (descSwipable != null)
            {
                processed = descSwipable.OnSwipeEvent(e);
                if (processed)
                {
                    _CapturedSwipableDescendant = descSwipable;
                    return true;
                }
            }

            ViewGroup viewGroup = desc as ViewGroup;
            if(viewGroup != null)
            {
                // i holds the child count, read once before the loop.
                for (int i = viewGroup.ChildCount, j = 0; j < i; j++)
                {
                    View child = viewGroup.GetChildAt(j);
                    if(child.Visibility == ViewStates.Visible
                        && x > child.Left && x < child.Right
                        && y > child.Top  && y < child.Bottom)
                    {
                        processed = ProcessSwipeOnDescendant(child, e, x - child.Left, y - child.Top);
                        if (processed)
                        {
                            return true;
                        }
                    }
                }
            }

            return processed;
        }
    }

    /// <summary>
    /// Carries one swipe report: the touch event that caused it, the phase, the Down x and the
    /// current x. Handled, when set by a SwipeEvent subscriber, stops forwarding to descendants.
    /// </summary>
    public class SwipeEventArgs : EventArgs
    {
        public SwipeEventArgs(MotionEvent originalTouchEvent, SwipeAction action, float lastTouchDownX, float currentX)
        {
            OriginalTouchEvent = originalTouchEvent;
            Action = action;
            LastTouchDownX = lastTouchDownX;
            CurrentX = currentX;
        }

        public bool Handled
        {
            get; set;
        }

        public MotionEvent OriginalTouchEvent
        {
            get; private set;
        }

        public SwipeAction Action
        {
            get; private set;
        }

        public float LastTouchDownX
        {
            get; private set;
        }

        public float CurrentX
        {
            get; private set;
        }

        /// <summary>
        /// Signed horizontal distance from the Down position; for example, Down at 200 and current
        /// at 150 give -50.
        /// </summary>
        public float OffsetX => CurrentX - LastTouchDownX;

        /// <summary>
        /// The sign of OffsetX decides the direction: -50 gives RightToLeft, a positive offset
        /// LeftToRight and 0 None.
        /// </summary>
        public SwipeDirection Direction
        {
            get
            {
                float offset = OffsetX;
                if (offset == 0)
                {
                    return SwipeDirection.None;
                }
                else if(offset < 0)
                {
                    return SwipeDirection.RightToLeft;
                }
                else
                {
                    return SwipeDirection.LeftToRight;
                }
            }
        }
    }
}
