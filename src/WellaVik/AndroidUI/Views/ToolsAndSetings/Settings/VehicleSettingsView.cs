/*
 * Binds two vehicle check boxes two ways. OnSetupStaticContent copies
 * EnableVehicleInformationField and AutomaticallySetManufacturerTemplate into them, and each
 * CheckedChange handler writes the user's new state back to the same property. Both hooks use the
 * fields that OnLoadLayoutParts fills, so that hook has to run first.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// The vehicle information field and the automatic manufacturer template.
    /// </summary>
    public class VehicleSettingsView : ScreenBase<VehicleSettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private CheckBox cbEnableVehicleInformationField;
        private CheckBox cbAutomaticallySetManufacturerTemplate;

        public VehicleSettingsView(Context context)
            : base(context, Resource.Layout.vehicle_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref cbEnableVehicleInformationField, Resource.Id.cbEnableVehicleInformationField);
            SetLayoutPart(ref cbAutomaticallySetManufacturerTemplate, Resource.Id.cbAutomaticallySetManufacturerTemplate);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            cbEnableVehicleInformationField.CheckedChange += (s, e) => ViewModel.EnableVehicleInformationField = e.IsChecked;
            // Each box writes only its own property, so toggling one leaves the other unchanged.
            cbAutomaticallySetManufacturerTemplate.CheckedChange += (s, e) => ViewModel.AutomaticallySetManufacturerTemplate = e.IsChecked;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without a view model, the boxes keep the layout's initial states.
            if (ViewModel == null)
                return;
            cbEnableVehicleInformationField.Checked = ViewModel.EnableVehicleInformationField;
            // If the handlers are already attached, these assignments can fire them and write the
            // same values back.
            cbAutomaticallySetManufacturerTemplate.Checked = ViewModel.AutomaticallySetManufacturerTemplate;
        }
    }
}
