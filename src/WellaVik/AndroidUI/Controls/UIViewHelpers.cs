/*
 * Positions Android views by a rectangle in DP, which is converted to pixels and applied as width,
 * height and left/top margins on margin layout parameters. SetFrame does this for any view. UIView
 * keeps its own Frame, pushes it into its parameters when set from code, and reads it back from
 * each layout pass. CmViewWrapper adds a single inner view, created during construction, that
 * fills the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Android.Views;
using Android.Widget;
using WellaVik.Android.Common.Helpers;

namespace WellaVik.AndroidUI.Controls
{
    public static class UIViewHepers
    {
        /// <summary>
        /// Each DP value is truncated toward zero by the int cast (10.7 px becomes 10), and values
        /// are written only when one differs, so repeating a frame triggers no redraw. Existing
        /// parameters must be margin parameters or the cast below throws.
        /// </summary>
        public static void SetFrame(this View view, RectangleF frame)
        {
            if (view.LayoutParameters == null)
            {
                view.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            }

            int screenWidth = (int)MeasureHelper.ConvertDPIToPixels(frame.Width);
            int screenHeight = (int)MeasureHelper.ConvertDPIToPixels(frame.Height);
            int screenLeft = (int)MeasureHelper.ConvertDPIToPixels(frame.Left);
            int screenTop = (int)MeasureHelper.ConvertDPIToPixels(frame.Top);

            var layout = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
            var isDifferentSizeAndPosition = layout.Width != screenWidth || layout.Height != screenHeight || layout.LeftMargin != screenLeft || layout.TopMargin != screenTop;
            if (isDifferentSizeAndPosition)
            {
                layout.Width = screenWidth;
                layout.Height = screenHeight;
                layout.LeftMargin = screenLeft;
                layout.TopMargin = screenTop;
                // Reassigning the parameters object, not just mutating it, makes the view request
                // layout with the new values.
                view.LayoutParameters = layout;
                view.Invalidate();
            }
        }

        /// <summary>
        /// A view without a ViewGroup parent is left untouched.
        /// </summary>
        public static void RemoveFromSuperview(this View view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            var parent = view.Parent as ViewGroup;
            if (parent == null)
            {
                return;
            }

            parent.RemoveView(view);
        }
    }    

    public class UIView : RelativeLayout
    {
        private RectangleF _Frame;
        /// <summary>
        /// True only while OnLayout runs, so the Frame set there does not feed back into the layout
        /// parameters.
        /// </summary>
        private bool _IsArranging;        

        public UIView(global::Android.Content.Context context) : base(context)
        {
            // Gives SetLayoutParameters a margin-capable object to cast; the attribute-set
            // constructor below sets none.
            this.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public UIView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IEnumerable<View> Subviews
        {
            get
            {
                for (int i = 0; i < ChildCount; i++)
                {
                    yield return GetChildAt(i);
                }
            }
        }

        public RectangleF Frame
        {
            get { return _Frame; }
            set
            {
                // An identical frame returns before OnFrameChaged, so subclasses hear only of real
                // changes.
                if (_Frame == value)
                {
                    return;
                }

                _Frame = value;

                // During layout the frame came from the layout pass itself, so writing it back as
                // parameters would just request another layout.
                if (!_IsArranging) 
                {
                    SetLayoutParameters();
                }

                this.OnFrameChaged();
            }
        }

        protected virtual void OnFrameChaged() { }

        protected void SetLayoutParameters()
        {
            int screenWidth = (int)MeasureHelper.ConvertDPIToPixels(this.Frame.Width);
            int screenHeight = (int)MeasureHelper.ConvertDPIToPixels(this.Frame.Height);
            int screenLeft = (int)MeasureHelper.ConvertDPIToPixels(this.Frame.Left);
            int screenTop = (int)MeasureHelper.ConvertDPIToPixels(this.Frame.Top);

            var layout = (ViewGroup.MarginLayoutParams)this.LayoutParameters;
            var isDifferentSizeAndPosition = layout.Width != screenWidth || layout.Height != screenHeight || layout.LeftMargin != screenLeft || layout.TopMargin != screenTop;
            if (isDifferentSizeAndPosition)
            {
                layout.Width = screenWidth;
                layout.Height = screenHeight;
                layout.LeftMargin = screenLeft;
                layout.TopMargin = screenTop;

                // Setting margins like this causes a layout issue. We have to call LayoutParameters setter.
                // Now, the only way to align a child view is to set LeftMargin and TopMargin.
                //82729 - Xamarin Android Margin Bug
                // https://bugzilla.xamarin.com/show_bug.cgi?id=82729
                this.LayoutParameters = layout;
                
                // A UIView parent is redrawn because the margins place this view inside it;
                // otherwise only this view is invalidated.
                if (this.Parent is UIView)
                {
                    ((UIView)this.Parent).Invalidate();
                }
                else
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The pixel edges are relative to the parent and become a DP frame; l=20, r=220 gives a
        /// width from 200 px. The finally block clears the flag even if base layout throws.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                _IsArranging = true;

                base.OnLayout(changed, l, t, r, b);
                this.Frame = new RectangleF(
                    MeasureHelper.ConvertPixelsToDPI(l),
                    MeasureHelper.ConvertPixelsToDPI(t),
                    MeasureHelper.ConvertPixelsToDPI(r - l),
                    MeasureHelper.ConvertPixelsToDPI(b - t));

            }
            finally
            {
                _IsArranging = false;
            }
        }


        public void AddSubview(View view)
        {
            this.AddView(view);
        }

        public void RemoveSubview(View view)
        {
            this.RemoveView(view);
        }

        /// <summary>
        /// Reads as hidden for both Invisible and Gone, but setting true uses Gone, so the view
        /// stops taking space.
        /// </summary>
        public bool Hidden
        {
            get { return this.Visibility != ViewStates.Visible; }
            set { this.Visibility = value ? ViewStates.Gone : ViewStates.Visible; }
        }
    }

    public abstract class CmViewWrapper : UIView
    {
        protected abstract global::Android.Views.View CreateInnerView();

        public CmViewWrapper(global::Android.Content.Context context) : base(context)
        {
            Init();
        }

        public CmViewWrapper(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public global::Android.Views.View InnerView { get; protected set; }
        
        /// <summary>
        /// Called from the constructors, so CreateInnerView runs before any derived constructor
        /// body and can't rely on fields a subclass sets there.
        /// </summary>
        protected virtual void Init()
        {
            InnerView = CreateInnerView();
            InnerView.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            this.AddView(InnerView);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
        }
    }
}
