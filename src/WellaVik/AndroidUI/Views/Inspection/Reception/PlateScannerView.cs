/*
 * Runs a cycle of photo, recognition and retry for reading plates. The photo button has
 * MediaHelper send the camera's output to one fixed file in the app's files directory. When the
 * camera result comes back Ok and that file exists, its bytes go to the model's Recognize. Every
 * model property change redraws all labels, the busy indicator and both buttons through Refresh,
 * so the view keeps no state beyond its layout parts. The handlers are named methods so
 * OnUnsubscribeControlEvents can detach exactly what OnSubscribeControlEvents attached.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.Android.Common.Helpers;
using WellaVik.AndroidUI.CustomCamera;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection.Reception;

namespace WellaVik.AndroidUI.Views.Inspection.Reception
{
    /// <summary>
    /// Reads the plates from a photo taken with the device's camera: the photo goes to the model,
    /// which shows the plate found (and closes with it) or an error that Retry clears.
    /// </summary>
    public class PlateScannerView : ScreenBase<PlateScannerViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private TextView lblPlate;
        private TextView lblError;
        private ProgressBar pbBusy;
        private Button btnPhoto;
        private Button btnRetry;

        public PlateScannerView(Context context)
            : base(context, Resource.Layout.plate_scanner_view)
        {
        }

        /// <summary>
        /// TakePhoto and OnActivityResult both resolve this one path, so the photo the camera
        /// writes is the file read back.
        /// </summary>
        private string PhotoPath => Path.Combine(Context.FilesDir.AbsolutePath, "plate.jpg");

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref lblPlate, Resource.Id.lblPlate);
            this.SetLayoutPart(ref lblError, Resource.Id.lblError);
            this.SetLayoutPart(ref pbBusy, Resource.Id.pbBusy);
            this.SetLayoutPart(ref btnPhoto, Resource.Id.btnPhoto);
            this.SetLayoutPart(ref btnRetry, Resource.Id.btnRetry);
        }

        /// <summary>
        /// Releases the same set of parts that OnLoadLayoutParts bound.
        /// </summary>
        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref lblPlate);
            this.DestroyLayoutPart(ref lblError);
            this.DestroyLayoutPart(ref pbBusy);
            this.DestroyLayoutPart(ref btnPhoto);
            this.DestroyLayoutPart(ref btnRetry);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += BtnBack_Click;
            btnPhoto.Click += BtnPhoto_Click;
            btnRetry.Click += BtnRetry_Click;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            navBar.btnLeftButton.Click -= BtnBack_Click;
            btnPhoto.Click -= BtnPhoto_Click;
            btnRetry.Click -= BtnRetry_Click;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel != null)
                Refresh();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Every property is handled the same way, so a new model property only needs a line in
            // Refresh.
            Refresh();
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The file check skips recognition when no photo was written, and a missing model
            // skips it too.
            if (requestCode == CmCustomCamera.NATIVE_PHOTO_CAMERA_REQUEST_CODE && resultCode == Result.Ok && File.Exists(PhotoPath))
                ViewModel?.Recognize(File.ReadAllBytes(PhotoPath));
        }

        private void Refresh()
        {
            lblPlate.Text = ViewModel.PlateLabel;
            lblError.Text = ViewModel.RecognitionError;
            // The error label takes no space while there is no error.
            lblError.Visibility = ViewModel.HasError ? ViewStates.Visible : ViewStates.Gone;
            pbBusy.Visibility = ViewModel.IsBusy ? ViewStates.Visible : ViewStates.Gone;
            // Photo stays disabled while recognition is busy, so a second photo cannot start
            // before the first result arrives.
            btnPhoto.Enabled = ViewModel.CanRecognize && !ViewModel.IsBusy;
            btnRetry.Enabled = ViewModel.CanRetry;
        }

        private void BtnPhoto_Click(object sender, EventArgs e)
        {
            MediaHelper.TakePhoto((Activity)Context, PhotoPath);
        }

        private void BtnRetry_Click(object sender, EventArgs e)
        {
            // The model clears the error, and the view redraws from the change that the model
            // raises.
            ViewModel.Retry();
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
