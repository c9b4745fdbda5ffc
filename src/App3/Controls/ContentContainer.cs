/*
 * Shows one child view at a time and makes it fill the container. Assigning Content first hides
 * the previous content, which stays a child but is set to Gone. It then adds the new view if it
 * has no parent, moves it to the top of the child order, makes it visible and requests layout.
 * Measuring and layout look only at the current Content, so hidden former contents take no space.
 */
using System;
using Android.Content;
using Android.Views;
using Android.App;
using Android.Graphics;
using Android.Widget;
using Java.Lang;
using Android.Content.Res;
using Android.Util;

namespace App3.Controls
{
    public class ContentContainer : ViewGroup
    {
        /// <summary>
        /// Current content. Switching away leaves the previous view attached as a hidden child, so
        /// switching back reuses it without adding it again.
        /// </summary>
        View _Content;

        public ContentContainer(Context context) : base(context)
        {
        }

        public ContentContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public View Content
        {
            get { return _Content; }
            set
            {
                if (_Content != value)
                {
                    View oldContent = _Content;
                    OnContentChanging(oldContent, value);
                    _Content = value;
                    OnContentChanged(oldContent, _Content);
                    // Layout is requested after both hooks have run, so measuring sees the new
                    // content and its new visibility.
                    base.RequestLayout();
                }
            }
        }

        public Activity Activity
        {
            // Requires the view to have been created with an Activity as its Context; any other
            // Context makes this cast throw InvalidCastException.
            get { return (Activity)base.Context; }
        }

        protected virtual void OnContentChanging(View oldContent, View newContent)
        {
            if (oldContent != null)
            {
                oldContent.Visibility = ViewStates.Gone;
            }
        }

        protected virtual void OnContentChanged(View oldContent, View newContent)
        {
            if (newContent != null)
            {
                if (newContent.Parent == null)
                {
                    AddView(newContent);
                }
                else
                {
                    if (newContent.Parent != this)
                    {
                        // A view that already belongs to another parent cannot become this
                        // container's content, so it is rejected.
                        throw new System.InvalidOperationException();
                    }

                    // The last child is drawn on top, so the content is raised only when it is not
                    // already last.
                    if (IndexOfChild(newContent) != this.ChildCount - 1)
                    {
                        this.BringChildToFront(newContent);
                    }
                }

                newContent.Visibility = ViewStates.Visible;
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            View content = Content;
            if (content != null)
            {
                // The content gets the container's full size in local coordinates; for example,
                // bounds l=10 and r=310 give it a width of 300 at x 0.
                content.Layout(0, 0, r - l, b - t);
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            View content = Content;
            if (content != null)
            {
                MeasureChild(content, widthMeasureSpec, heightMeasureSpec);
                int contentWidth = content.MeasuredWidth;
                int contentHeight = content.MeasuredHeight;
                // The container takes the content's measured size, so it wraps its content within
                // the parent's measure spec.
                SetMeasuredDimension(contentWidth, contentHeight);
            }
            else
            {
                // Without content, ViewGroup's default measuring decides the size.
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}
