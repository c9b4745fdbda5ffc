/*
 * Renders one camera entry of a list from the go_pro_cam_item layout: the caption shows the camera
 * name, two indicator views show or collapse by the model's connected and auto-connect flags, and
 * a tap asks the model to select itself.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Widget;

using App3.Controls.ContentControls;

using WellaVik.UiController.ViewModels.Main.Settings.GoPro;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings.GoPro
{
    public class GoProCamItemView : ItemTemplateBase<GoProCamItemModel>
    {
        private TextView lblCaption;
        private global::Android.Views.View vwConnected;
        private global::Android.Views.View vwAutoconnect;

        public GoProCamItemView(Context context) : base(context, Resource.Layout.go_pro_cam_item)
        {
            Click += View_Click;
        }

        public GoProCamItemView(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.go_pro_cam_item)
        {
            Click += View_Click;
        }

        /// <summary>
        /// Finds the child views once; SetupDataModel writes to these fields, so this lookup must
        /// run before any model is bound.
        /// </summary>
        protected override void SetLayoutParts()
        {
            base.SetLayoutParts();

            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);
            vwConnected = FindViewById(Resource.Id.vwConnected);
            vwAutoconnect = FindViewById(Resource.Id.vwAutoconnect);

        }

        public override void SetupDataModel(GoProCamItemModel model)
        {
            base.SetupDataModel(model);
            lblCaption.Text = model.Name;
            // Gone rather than Invisible, so a hidden indicator takes no space in the row.
            vwConnected.Visibility = model.Connected ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
            vwAutoconnect.Visibility = model.Autoconnect ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// Relies on a model having been bound before the first tap.
        /// </summary>
        private void View_Click(object sender, EventArgs e)
        {
            Model.Select();
        }
    }
}
