/*
 * Renders one settings menu entry by writing the model's Caption into the shared caption_item
 * layout's label whenever SetupDataModel is called; a new model overwrites the previous text.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Main.Settings.DataModels;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// An entry of the settings menu.
    /// </summary>
    public class SettingsItemTemplate : ItemTemplateBase<SettingsItemModel>
    {
        public SettingsItemTemplate(Context context)
            : base(context, Resource.Layout.caption_item)
        {
        }

        public override void SetupDataModel(SettingsItemModel model)
        {
            base.SetupDataModel(model);
            FindViewById<TextView>(Resource.Id.lblCaption).Text = model.Caption;
        }
    }
}
