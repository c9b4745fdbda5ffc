/*
 * Shows the item's video file path and lets the user record, delete or keep the video. Record
 * hands off to the camera app through MediaHelper. The result comes back in OnActivityResult,
 * where the real path is looked up and becomes a new media file in the model; the FilePath change
 * that follows refreshes the buttons through ShowFile. Delete and Done each call the model and
 * then close the screen, while the left button closes without calling the model.
 */
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.Android.Common.Helpers;
using WellaVik.AndroidUI.CustomCamera;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.Models.Inspection.Media;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media
{
    /// <summary>
    /// A video of an inspection item: recorded with the camera app when there is none, deleted, or
    /// kept with Done.
    /// </summary>
    public class EditVideoView : ScreenBase<EditVideoViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private TextView lblFilePath;
        private Button btnRecord;
        private Button btnDelete;

        public EditVideoView(Context context)
            : base(context, Resource.Layout.edit_video_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lblFilePath, Resource.Id.lblFilePath);
            this.SetLayoutPart(ref btnRecord, Resource.Id.btnRecord);
            this.SetLayoutPart(ref btnDelete, Resource.Id.btnDelete);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => { ViewModel.Apply(); Close(); };
            // Nothing in the model changes here; the recorded video arrives only later, through
            // OnActivityResult.
            btnRecord.Click += (s, e) => MediaHelper.CaptureVideo((Activity)Context, null);
            btnDelete.Click += (s, e) => { ViewModel.Delete(); Close(); };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = ViewModel.Title;
            ShowFile();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(EditVideoViewModel.FilePath))
                ShowFile();
        }

        /// <summary>
        /// The camera app hands back the recorded video's content address.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results for other request codes, or a recording that did not end with Ok, are
            // ignored.
            if (requestCode != CmCustomCamera.NATIVE_VIDEO_CAMERA_REQUEST_CODE || resultCode != Result.Ok)
                return;
            // A null data passes a null address to the lookup. A null or empty path from the
            // lookup ends the method without touching the model.
            var filePath = MediaHelper.GetVideoRealPathFromURI((Activity)Context, data?.Data);
            if (string.IsNullOrEmpty(filePath))
                return;
            ViewModel.CreateNewMediaFile(filePath);
            // The screen is hidden now; saving its state keeps the new file's Id for the model's next OnShow.
            OnModelSaveScreenState(new ModelStateInteropImplement(new Bundle()));
        }

        private void ShowFile()
        {
            lblFilePath.Text = ViewModel.FilePath ?? string.Empty;
            // Record is offered only while there is no file and Delete only while there is one. A
            // read-only model disables all three buttons, Done included.
            btnRecord.Enabled = !ViewModel.IsReadonly && !ViewModel.HasMediaFile;
            btnDelete.Enabled = !ViewModel.IsReadonly && ViewModel.HasMediaFile;
            navBar.btnRightButton.Enabled = !ViewModel.IsReadonly;
        }
    }
}
