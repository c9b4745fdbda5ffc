/*
 * Edits overlays on one inspection-item photo and keeps the shared constructor argument's
 * MediaFileId, IsNew and Index in step with the media file being edited. The overlay canvas view
 * model loads and saves its overlays keyed by that media file id. SetFilePath creates the media
 * file on first use and updates it afterwards. TurnToNew resets to an unsaved next photo, and Save
 * stores the overlays and sets the result.
 */
using WellaVik.Business;
using OrmTest;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;


namespace WellaVik.UiController
{
    public class EditPhotoOverlaysViewModel : MediaFileViewModelBase
    {

        public EditPhotoOverlaysViewModel(ConstructorArg arg) : base(arg)
        {
            PhotoOverlayCanvasViewModel = new PhotoOverlayCanvasViewModel(arg);
        }

        public PhotoOverlayCanvasViewModel PhotoOverlayCanvasViewModel { get; }

        #region Properties

        /// <summary>
        /// Index comes from the argument, so TurnToNew's increment changes the number shown in the
        /// title.
        /// </summary>
        public string Title => string.Format(CmMessages.Media.EditPhotoView.WindowTitle, Index);

        #endregion


        public override void OnShow()
        {
            base.OnShow();
            PhotoOverlayCanvasViewModel.LoadData(_Arg.MediaFileId);
        }

        public void SetFilePath(string filePath)
        {
            var inspectionItem = InspectionItemLogic.GetById(_Arg.InspectionItemId);
            // A file is created only while the argument is new and has no id; CreateNewMediaFile
            // then stores the new id, so later calls take the update branch.
            if (_Arg.IsNew && _Arg.MediaFileId == 0)
            {
                CreateNewMediaFile(inspectionItem, filePath);

                LogHelper.Info("Photo added");
            }
            else
            {
                MediaFileHelpers.SetFilePath(MediaFile, filePath);
                MediaFileLogic.Save(MediaFile);
                // Copying the saved id back keeps the argument pointing at the stored file.
                _Arg.MediaFileId = MediaFile.Id;
            }
        }

        public void TurnToNew()
        {
            // Clearing the id and MediaFile makes the next SetFilePath create a new file for the
            // next index.
            _Arg.Index++;
            _Arg.IsNew = true;
            _Arg.MediaFileId = 0;
            MediaFile = null;
            PhotoOverlayCanvasViewModel.OnTurnToNew();
        }

        private void CreateNewMediaFile(InspectionItem inspectionItem, string filePath)
        {
            MediaFile = MediaFileLogic.Create(inspectionItem, MediaFileType.Photo, filePath, true);
            _Arg.MediaFileId = MediaFile.Id;
        }

        public void Save()
        {
            if (MediaFile == null)
                return;
            PhotoOverlayCanvasViewModel.Save(MediaFile.Id);
            // New photos report a CameraResult so the caller can tell a photo was added; edits
            // report a plain change result.
            if (IsNew == true)
                Result = new CameraResult {IsPhotoAdded = true, HasChanges = true};
            else
                Result = new DefaultViewModelResult {HasChanges = true};
        }

        public void ReplaceMediaFile(string newMediaFilePath)
        {
            // The replacement is created through CreateNewMediaFile, which also moves
            // _Arg.MediaFileId to the new file.
            MediaFileLogic.Delete(MediaFile); //delete existent media file
            var inspectionItem = InspectionItemLogic.GetById(_Arg.InspectionItemId);
            CreateNewMediaFile(inspectionItem, newMediaFilePath);
        }

        public void Delete()
        {
            if (MediaFile == null)
                return;
            MediaFileLogic.Delete(MediaFile);
            MediaFile = null;
        }
    }
}
