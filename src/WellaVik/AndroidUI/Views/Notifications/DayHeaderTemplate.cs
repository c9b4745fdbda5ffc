/*
 * Shows a day header row with the model's caption, using the shared caption item layout.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Notifications.Items;

namespace WellaVik.AndroidUI.Views.Notifications
{
    /// <summary>
    /// The header above a day's notifications.
    /// </summary>
    public class DayHeaderTemplate : ItemTemplateBase<DayHeaderViewModel>
    {
        public DayHeaderTemplate(Context context)
            : base(context, Resource.Layout.caption_item)
        {
        }

        public override void SetupDataModel(DayHeaderViewModel model)
        {
            base.SetupDataModel(model);
            // The caption is set once per model and is not updated on later property changes.
            FindViewById<TextView>(Resource.Id.lblCaption).Text = model.Caption;
        }
    }
}
