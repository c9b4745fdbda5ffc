/*
 * Base class for overlay controls that load their layout in the constructor and stay Gone until
 * shown. Show adds the control to the given ViewGroup the first time, filling it, and then makes
 * it visible. Hide either sets it Gone at once or fades it out over 250 ms and sets it Gone when
 * the fade ends.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using App3.Controls.ContentControls;

namespace WellaVik.Android.Common.Controls.Other;

public class CmTopOverlayControlBase : CustomControlBase
{   
    /// <summary>
    /// Does nothing for a null or non-visible target.
    /// </summary>
    public static void Hide(CmTopOverlayControlBase targetField, bool animated = false)
    {
        if (targetField == null || !targetField.IsVisible)
            return;
        targetField.Hide(animated);
    }

    public bool IsVisible => Visibility == ViewStates.Visible;

    protected CmTopOverlayControlBase(Context context, IAttributeSet attr, int layoutResourceId)
        : base(context, attr, layoutResourceId, LayoutLoadOptions.InConstructor)
    {
        Visibility = ViewStates.Gone;
    }

    public void Show(ViewGroup parentRoot)
    {
        // Adding only when there is no parent yet lets Show be called repeatedly, since a view
        // with a parent can't be added again.
        if (Parent == null)
            parentRoot.AddView(this, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

        Visibility = ViewStates.Visible;
    }

    public virtual void Hide(bool animated = false)
    {
        if (!animated)
        {
            Visibility = ViewStates.Gone;
            return;
        }


        var animation = new AlphaAnimation(1f, 0f)
        {
            Duration = 250
        };

        animation.AnimationEnd += delegate
        {
            // Clears the finished fade from the view before hiding it.
            Animation = null;
            Visibility = ViewStates.Gone;
        };

        StartAnimation(animation);
    }
}
