/*
 * Binds four general setting check boxes two ways, like the keyboard settings screen: setup pushes
 * the view model's values into them, and each CheckedChange writes back. The live stream box stays
 * in the layout only when ShowEnableLiveStreamFeature is true at setup. OnLoadLayoutParts has to
 * fill the fields before the other hooks use them.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// Recently used, previous form, only open RO, and live stream where the configuration allows it.
    /// </summary>
    public class OtherSettingsView : ScreenBase<OtherSettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private CheckBox cbShowRecentlyUsed;
        private CheckBox cbUsePreviousInspectionForm;
        private CheckBox cbShowOnlyOpenRo;
        private CheckBox cbEnableLiveStreamFeature;

        public OtherSettingsView(Context context)
            : base(context, Resource.Layout.other_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref cbShowRecentlyUsed, Resource.Id.cbShowRecentlyUsed);
            SetLayoutPart(ref cbUsePreviousInspectionForm, Resource.Id.cbUsePreviousInspectionForm);
            SetLayoutPart(ref cbShowOnlyOpenRo, Resource.Id.cbShowOnlyOpenRo);
            SetLayoutPart(ref cbEnableLiveStreamFeature, Resource.Id.cbEnableLiveStreamFeature);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            cbShowRecentlyUsed.CheckedChange += (s, e) => ViewModel.ShowRecentlyUsed = e.IsChecked;
            cbUsePreviousInspectionForm.CheckedChange += (s, e) => ViewModel.UsePreviousInspectionForm = e.IsChecked;
            cbShowOnlyOpenRo.CheckedChange += (s, e) => ViewModel.ShowOnlyOpenRo = e.IsChecked;
            // The handler is attached even when the box was hidden at setup, but a Gone box cannot
            // be touched, so only a visible box sends changes.
            cbEnableLiveStreamFeature.CheckedChange += (s, e) => ViewModel.EnableLiveStreamFeature = e.IsChecked;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without a view model, the boxes keep their layout state.
            if (ViewModel == null)
                return;
            cbShowRecentlyUsed.Checked = ViewModel.ShowRecentlyUsed;
            cbUsePreviousInspectionForm.Checked = ViewModel.UsePreviousInspectionForm;
            cbShowOnlyOpenRo.Checked = ViewModel.ShowOnlyOpenRo;
            cbEnableLiveStreamFeature.Checked = ViewModel.EnableLiveStreamFeature;
            // Read once here. The screen observes no view model changes, so a later change of
            // ShowEnableLiveStreamFeature leaves the visibility as it was.
            cbEnableLiveStreamFeature.Visibility = ViewModel.ShowEnableLiveStreamFeature ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
