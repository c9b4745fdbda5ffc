/*
 * Binds six camera settings two ways, through four check boxes and two numeric text fields.
 * OnSetupStaticContent copies the view model's values into the controls, and the handlers attached
 * in OnSubscribeControlEvents write each user change back to the matching property. Both hooks use
 * the fields that OnLoadLayoutParts fills, so it must run first. If the handlers are attached
 * before setup runs, the setup assignments can fire them and write the same values back.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Views.ToolsAndSetings.Settings
{
    /// <summary>
    /// Camera settings: the custom cameras, the preview resolution switcher, autofocus assist and the
    /// preview size.
    /// </summary>
    public class CameraSettingsView : ScreenBase<CameraSettingsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private CheckBox cbUseCustomPhotoCamera;
        private CheckBox cbUseCustomVideoCamera;
        private CheckBox cbShowPreviewResolutionSwitcher;
        private CheckBox cbUseAutoFocusAssist;
        private EditText etPhotoPreviewWidth;
        private EditText etPhotoPreviewHeight;

        public CameraSettingsView(Context context)
            : base(context, Resource.Layout.camera_settings_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref cbUseCustomPhotoCamera, Resource.Id.cbUseCustomPhotoCamera);
            SetLayoutPart(ref cbUseCustomVideoCamera, Resource.Id.cbUseCustomVideoCamera);
            SetLayoutPart(ref cbShowPreviewResolutionSwitcher, Resource.Id.cbShowPreviewResolutionSwitcher);
            SetLayoutPart(ref cbUseAutoFocusAssist, Resource.Id.cbUseAutoFocusAssist);
            SetLayoutPart(ref etPhotoPreviewWidth, Resource.Id.etPhotoPreviewWidth);
            SetLayoutPart(ref etPhotoPreviewHeight, Resource.Id.etPhotoPreviewHeight);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            // Each check box writes its new state straight into the view model on every change;
            // nothing here saves or validates it.
            cbUseCustomPhotoCamera.CheckedChange += (s, e) => ViewModel.UseCustomPhotoCamera = e.IsChecked;
            cbUseCustomVideoCamera.CheckedChange += (s, e) => ViewModel.UseCustomVideoCamera = e.IsChecked;
            cbShowPreviewResolutionSwitcher.CheckedChange += (s, e) => ViewModel.ShowPreviewResolutionSwitcher = e.IsChecked;
            cbUseAutoFocusAssist.CheckedChange += (s, e) => ViewModel.UseAutoFocusAssist = e.IsChecked;
            etPhotoPreviewWidth.TextChanged += (s, e) =>
            {
                // Stores only text that int.TryParse accepts. Typing 640 stores 640, while an
                // empty field or 64x leaves the previous width in place, so clearing the field to
                // retype it never writes zero.
                if (int.TryParse(etPhotoPreviewWidth.Text, out var width))
                    ViewModel.PhotoPreviewWidth = width;
            };
            etPhotoPreviewHeight.TextChanged += (s, e) =>
            {
                if (int.TryParse(etPhotoPreviewHeight.Text, out var height))
                    ViewModel.PhotoPreviewHeight = height;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            cbUseCustomPhotoCamera.Checked = ViewModel.UseCustomPhotoCamera;
            cbUseCustomVideoCamera.Checked = ViewModel.UseCustomVideoCamera;
            cbShowPreviewResolutionSwitcher.Checked = ViewModel.ShowPreviewResolutionSwitcher;
            cbUseAutoFocusAssist.Checked = ViewModel.UseAutoFocusAssist;
            // Writes the numbers with the default int format, which the TryParse handlers read
            // back unchanged; for example, 1080 becomes "1080".
            etPhotoPreviewWidth.Text = ViewModel.PhotoPreviewWidth.ToString();
            etPhotoPreviewHeight.Text = ViewModel.PhotoPreviewHeight.ToString();
        }
    }
}
