/*
 * Binds four keyboard check boxes two ways: setup copies the view model's values into them, and
 * each CheckedChange writes the new state back. The last box is also shown or removed from the
 * layout according to ShowUseAbcKeyboardForKba, which is read once at setup. Both other hooks
 * dereference the fields set in OnLoadLayoutParts, so it must run first.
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
    /// The keyboards for RO, comments, tower and (where the KBA field is shown) KBA.
    /// </summary>
    public class KeyboardsSettingsView : ScreenBase<KeyboardsSettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private CheckBox cbUseCustomRoKeyboard;
        private CheckBox cbUseNumericKeyboardForComments;
        private CheckBox cbUseNumericKeyboardForTower;
        private CheckBox cbUseAbcKeyboardForKba;

        public KeyboardsSettingsView(Context context)
            : base(context, Resource.Layout.keyboards_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref cbUseCustomRoKeyboard, Resource.Id.cbUseCustomRoKeyboard);
            SetLayoutPart(ref cbUseNumericKeyboardForComments, Resource.Id.cbUseNumericKeyboardForComments);
            SetLayoutPart(ref cbUseNumericKeyboardForTower, Resource.Id.cbUseNumericKeyboardForTower);
            SetLayoutPart(ref cbUseAbcKeyboardForKba, Resource.Id.cbUseAbcKeyboardForKba);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            cbUseCustomRoKeyboard.CheckedChange += (s, e) => ViewModel.UseCustomRoKeyboard = e.IsChecked;
            cbUseNumericKeyboardForComments.CheckedChange += (s, e) => ViewModel.UseNumericKeyboardForComments = e.IsChecked;
            cbUseNumericKeyboardForTower.CheckedChange += (s, e) => ViewModel.UseNumericKeyboardForTower = e.IsChecked;
            // Stays attached while the box is hidden, so UseAbcKeyboardForKba keeps whatever value
            // setup gave it unless the box is visible and toggled.
            cbUseAbcKeyboardForKba.CheckedChange += (s, e) => ViewModel.UseAbcKeyboardForKba = e.IsChecked;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Without a view model, the check boxes keep their layout defaults and the KBA box
            // keeps its layout visibility.
            if (ViewModel == null)
                return;
            cbUseCustomRoKeyboard.Checked = ViewModel.UseCustomRoKeyboard;
            cbUseNumericKeyboardForComments.Checked = ViewModel.UseNumericKeyboardForComments;
            cbUseNumericKeyboardForTower.Checked = ViewModel.UseNumericKeyboardForTower;
            cbUseAbcKeyboardForKba.Checked = ViewModel.UseAbcKeyboardForKba;
            // Gone rather than Invisible, so the hidden box takes no space. The flag is read only
            // here, so a later change of ShowUseAbcKeyboardForKba does not update the box.
            cbUseAbcKeyboardForKba.Visibility = ViewModel.ShowUseAbcKeyboardForKba ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
