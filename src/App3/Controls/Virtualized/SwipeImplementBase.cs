/*
 * Tracks the horizontal swipe offset of one owner cell and draws the cell shifted by it.
 * OnSwipeEvent updates SwipeOffset from each swipe report and invalidates the owner. Draw paints
 * the main content moved by the offset, with the left or right control view showing in the gap.
 * Subclasses supply the three views through RetrieveSwipeControls and react to swipes through
 * PrepareViewsForSwipe, OnComplete and OnCancel.
 */
using System;
using Android.Graphics;
using Android.Views;
using App3.Controls.ContentControls;

namespace App3.Controls.Virtualized
{
    public abstract class SwipeImplementBase
    {
        /// <summary>
        /// Signed offset in pixels: positive reveals the left control, negative the right one, and
        /// 0 means no swipe is in progress.
        /// </summary>
        public float SwipeOffset { get; protected set; }



        public CellBase Owner { get; private set; }

        public SwipeImplementBase(CellBase owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Readies a view for drawing into the cell. The data model is handed to IItemTemplate
        /// views. A view without a parent is measured to exactly the owner's size and laid out at
        /// the origin, since no parent would lay it out.
        /// </summary>
        public void PrepareViewForSwipe(View view, object dataModel)
        {
            var model = view as Interfaces.IItemTemplate;
            if(model != null)
            {
                model.OnSetDataModel(dataModel);
            }

            if (view.Parent == null)
            {
                int width = Android.Views.View.MeasureSpec.MakeMeasureSpec(Owner.Width, MeasureSpecMode.Exactly);
                int height = Android.Views.View.MeasureSpec.MakeMeasureSpec(Owner.Height, MeasureSpecMode.Exactly);
                view.Measure(width, height);
                view.Layout(0, 0, Owner.Width, Owner.Height);
            }
        }

        #region Swipe

        public bool OnSwipeEvent(App3.Controls.Virtualized.SwipeEventArgs e)
        {
            switch (e.Action)
            {
                case App3.Controls.Virtualized.SwipeAction.Started:
                    {
                        // Clearing Pressed stops the cell from showing its pressed state while it
                        // is dragged.
                        if (Owner.Pressed)
                        {
                            Owner.Pressed = false;
                        }
                        PrepareViewsForSwipe();
                        SwipeOffset = e.OffsetX;
                    }
                    break;
                case App3.Controls.Virtualized.SwipeAction.OffsetChanged:
                    {
                        if (Owner.Pressed)
                        {
                            Owner.Pressed = false;
                        }
                        SwipeOffset = e.OffsetX;
                    }
                    break;
                case App3.Controls.Virtualized.SwipeAction.Complete:
                    {
                        float offset = Math.Abs(e.OffsetX);
                        float minOffset = Owner.Width * 0.22f;
                        // A swipe completes only after covering at least 22% of the owner's width;
                        // for example, a width of 500 needs 110 px. Shorter swipes fall through to
                        // the Cancel branch.
                        if (offset >= minOffset)
                        {
                            OnComplete(e);
                            SwipeOffset = 0;
                        }
                        else
                        {
                            goto case App3.Controls.Virtualized.SwipeAction.Cancel;
                        }
                    }
                    break;
                case App3.Controls.Virtualized.SwipeAction.Cancel:
                    {
                        OnCancel(e);
                        SwipeOffset = 0;
                    }
                    break;
            }

            // The owner is invalidated after every action, so it repaints with the new offset.
            Owner.Invalidate();

            // Every action is reported as processed.
            return true;
        }

        protected virtual void PrepareViewsForSwipe()
        {

        }

        protected virtual void OnCancel(App3.Controls.Virtualized.SwipeEventArgs e)
        {

        }

        protected virtual void OnComplete(App3.Controls.Virtualized.SwipeEventArgs e)
        {

        }

        public void Draw(Canvas canvas)
        {
            View mainContent = null;
            View controlAtLeft = null;
            View controlAtRight = null;

            RetrieveSwipeControls(out controlAtLeft, out mainContent, out controlAtRight);

            float offsetX = SwipeOffset;

            // A side without a control cannot be revealed; for example, an offset of 60 with no
            // left control draws as 0.
            if (controlAtLeft == null && offsetX > 0)
            {
                offsetX = 0;
            }
            else if (controlAtRight == null && offsetX < 0)
            {
                offsetX = 0;
            }

            int sp = canvas.Save();
            int width = Owner.Width;

            canvas.Translate(offsetX, 0);

            // mainContent must not be null, because it is always drawn.
            mainContent.Draw(canvas);

            if (offsetX > 0)
            {
                // The left control is drawn one full width left of the main content, so its right
                // edge meets the content's left edge. With width 400 and offset 60 it spans -340
                // to 60, so its last 60 px show.
                canvas.Translate(-width, 0);
                controlAtLeft.Draw(canvas);
            }
            else if (offsetX < 0)
            {
                // Mirror case: an offset of -60 places the right control at 340 to 740, so its
                // first 60 px show.
                canvas.Translate(width, 0);
                controlAtRight.Draw(canvas);
            }

            // Restoring to the saved count undoes both translations.
            canvas.RestoreToCount(sp);
        }

        /// <summary>
        /// Subclasses return the three views; the left or right view may be null when that side has
        /// no control.
        /// </summary>
        protected abstract void RetrieveSwipeControls(out View controlAtLeft, out View mainContent, out View controlAtRight);

        #endregion
    }
}
