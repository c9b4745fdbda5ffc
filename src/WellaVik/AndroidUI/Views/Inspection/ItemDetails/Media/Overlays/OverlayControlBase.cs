using System;
using Android.Content;
using Android.Graphics;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using System.ComponentModel;
using Android.Widget;
using Color = Android.Graphics.Color;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays
{
    /// <summary>
    /// Base class for Resizable, Moveable image overlays (rectangle, circle, etc...)
    /// </summary>
    public abstract class OverlayControlBase : Controls.UIView
    {
        public PhotoOverlayModelBase OverlayModel { get; private set; }
        public ImageOverlayCanvas OverlayCanvas { get; private set; }
        protected TextView lblIndex;

        protected OverlayControlBase(Context context, ImageOverlayCanvas overlayCanvas, PhotoOverlayModelBase overlayModel)
            : base(context)
        {
            OverlayModel = overlayModel;
            OverlayCanvas = overlayCanvas;
            // The handler stays attached to the model for the control's lifetime, so the model
            // keeps this control reachable until the handler is removed.
            OverlayModel.PropertyChanged += OverlayModel_PropertyChanged;
            // Runs after OverlayModel is assigned because CreateControls reads ShowIndex and Index
            // from it.
            CreateControls();
        }
        private void OverlayModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }
        /// <summary>
        /// Updates what needs to be updated, when something in the ViewModel changes
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Only ShowIndex changes are applied here; a later Index change does not update the
            // label text, which is set once in CreateControls.
            if (e.PropertyName == "ShowIndex")
            {
                // Gone rather than Invisible, so a hidden label takes no layout space.
                lblIndex.Visibility = OverlayModel.ShowIndex ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
            }
        }
        /// <summary>
        /// Creates the Index Label
        /// </summary>
        void CreateControls()
        {
            lblIndex = new TextView(Context);
            lblIndex.SetTextColor(Color.Red);
            lblIndex.SetBackgroundColor(Color.Transparent);
            lblIndex.Visibility = OverlayModel.ShowIndex ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
            lblIndex.Typeface = Typeface.DefaultBold;
            lblIndex.SetShadowLayer(1.0f, 1.0f, 1.0f, Color.Argb(145, 0, 0, 0));
            // Index is zero-based while the label is one-based, e.g. Index 0 shows "1".
            lblIndex.Text = (OverlayModel.Index + 1).ToString();
            AddSubview(lblIndex);
        }
        /// <summary>
        /// Sets the Frame (position and size) for the control
        /// </summary>
        public abstract void SetFrame();
        /// <summary>
        /// Signals whether the overlay should be selected (by the ImageOverlayCanvas), based on the point where the user touched
        /// </summary>
        public virtual bool ShouldBeSelected(WellaVik.Common.Drawings.PointF screenPoint)
        {
            // Uses the control's own Frame, so a subclass with a non-rectangular shape must
            // override this to test against its outline.
            return Frame.Contains(screenPoint.X, screenPoint.Y);
        }
    }
}
