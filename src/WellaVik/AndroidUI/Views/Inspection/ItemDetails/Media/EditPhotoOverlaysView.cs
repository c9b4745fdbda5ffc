/*
 * A screen for drawing arrow and circle marks on an inspection item's photo. OnSetupStaticContent
 * sets the title and builds the canvas. The base class subscribes OnViewModelPropertyChanged to
 * the model, so a FilePath change rebuilds the canvas. Retake starts the camera with a new file
 * name kept in _PhotoFileName. OnActivityResult then hands that file to the model. Save, Next and
 * Delete each call the model before the screen closes or shows the next record.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.Android.Common.Helpers;
using WellaVik.AndroidUI.CustomCamera;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays;
using WellaVik.Common.Ioc;
using WellaVik.UiController;

namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media
{
    /// <summary>
    /// A photo of an inspection item with its arrows and circles: the photo is taken (or retaken) with
    /// the camera, new marks go to the middle of the photo, undo takes back the last step, and Save
    /// stores the marks and goes back.
    /// </summary>
    public class EditPhotoOverlaysView : ScreenBase<EditPhotoOverlaysViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private RelativeLayout rlCanvas;
        private LinearLayout llTools;
        private Button btnArrow;
        private Button btnCircle;
        private Button btnUndo;
        private Button btnRetake;
        private Button btnNext;
        private Button btnDelete;
        /// <summary>
        /// The canvas now inside rlCanvas. SetupCanvas replaces it, and it is null until the first
        /// setup.
        /// </summary>
        private ImageOverlayCanvas _Canvas;
        /// <summary>
        /// The file the pending camera request writes to, or null when no request is pending.
        /// </summary>
        private string _PhotoFileName;

        public EditPhotoOverlaysView(Context context)
            : base(context, Resource.Layout.edit_photo_overlays_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref rlCanvas, Resource.Id.rlCanvas);
            this.SetLayoutPart(ref llTools, Resource.Id.llTools);
            this.SetLayoutPart(ref btnArrow, Resource.Id.btnArrow);
            this.SetLayoutPart(ref btnCircle, Resource.Id.btnCircle);
            this.SetLayoutPart(ref btnUndo, Resource.Id.btnUndo);
            this.SetLayoutPart(ref btnRetake, Resource.Id.btnRetake);
            this.SetLayoutPart(ref btnNext, Resource.Id.btnNext);
            this.SetLayoutPart(ref btnDelete, Resource.Id.btnDelete);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            navBar.btnRightButton.Click += (s, e) => { ViewModel.Save(); Close(); };
            // Marks start at the canvas's image centre, so _Canvas must have been built by
            // SetupCanvas before these buttons are tapped.
            btnArrow.Click += (s, e) => ViewModel.PhotoOverlayCanvasViewModel.AddNewArrow(_Canvas.ImageCenterPoint);
            btnCircle.Click += (s, e) => ViewModel.PhotoOverlayCanvasViewModel.AddNewCircle(_Canvas.ImageCenterPoint);
            btnUndo.Click += (s, e) => ViewModel.PhotoOverlayCanvasViewModel.HistoryTransactionManager.Undo();
            btnRetake.Click += BtnRetake_Click;
            // Saves the current record and turns the model to a new one, then reruns
            // OnSetupStaticContent so the title and canvas show the new record.
            btnNext.Click += (s, e) => { ViewModel.Save(); ViewModel.TurnToNew(); OnSetupStaticContent(); };
            btnDelete.Click += (s, e) => { ViewModel.Delete(); Close(); };
        }

        public override void OnSetupStaticContent()
        {
            // The base call binds the model's change notifications before the content is read, so
            // later changes reach OnViewModelPropertyChanged.
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            navBar.FindViewById<TextView>(Resource.Id.lblTitle).Text = ViewModel.Title;
            SetupCanvas();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(EditPhotoOverlaysViewModel.FilePath))
                SetupCanvas();
        }

        /// <summary>
        /// The photo comes back from the camera into the file named when it was started: it becomes
        /// the screen's photo, a new record or in place of the one shown.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results for other request codes, or for no pending retake, are ignored.
            if (requestCode != CmCustomCamera.NATIVE_PHOTO_CAMERA_REQUEST_CODE || _PhotoFileName == null)
                return;
            var fileName = _PhotoFileName;
            // The pending name is cleared before the result code is checked, so a cancelled
            // capture leaves no stale name for a later result.
            _PhotoFileName = null;
            if (resultCode != Result.Ok)
                return;
            // With a photo already present the new file replaces it; otherwise it becomes the
            // record's first file path.
            if (ViewModel.HasMediaFile)
                ViewModel.ReplaceMediaFile(fileName);
            else
                ViewModel.SetFilePath(fileName);
        }

        private void BtnRetake_Click(object sender, EventArgs e)
        {
            _PhotoFileName = IocHelper.Get<IDirectoryProvider>().GetNewPhotoFileName();
            MediaHelper.TakePhoto((Activity)Context, _PhotoFileName);
        }

        /// <summary>
        /// A new canvas for the photo and the marks loaded with it (the model loads a new list on
        /// every show).
        /// </summary>
        private void SetupCanvas()
        {
            // The old canvas frees its bitmap and leaves rlCanvas before a new one is added, so
            // rlCanvas holds only one canvas.
            if (_Canvas != null)
            {
                _Canvas.DestroyBitmap();
                rlCanvas.RemoveView(_Canvas);
            }
            _Canvas = new ImageOverlayCanvas(Context) { ToolsPanel = llTools };
            if (ViewModel.HasMediaFile)
                _Canvas.BackgroundImageFilename = ViewModel.FilePath;
            _Canvas.ViewModel = ViewModel.PhotoOverlayCanvasViewModel;
            rlCanvas.AddView(_Canvas);

            // Drawing, undo, next and delete need both a photo and a writable model, while retake
            // and save need only a writable model. For example, a writable record with no photo
            // yet enables only Retake and Save.
            var canEdit = ViewModel.HasMediaFile && !ViewModel.IsReadonly;
            btnArrow.Enabled = btnCircle.Enabled = btnUndo.Enabled = btnNext.Enabled = btnDelete.Enabled = canEdit;
            btnRetake.Enabled = navBar.btnRightButton.Enabled = !ViewModel.IsReadonly;
        }
    }
}
