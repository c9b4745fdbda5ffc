/*
 * Edits one video attached to an inspection item. It can create the video record from a file path
 * or delete it, and on Apply it sets a Result telling the caller what changed.
 */
using System;
using OrmTest;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using WellaVik.Common.Constants;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.Models.Inspection.Media
{
    public class EditVideoViewModel : MediaFileViewModelBase
    {
        #region Constructors

        public EditVideoViewModel(ConstructorArg arg)
            : base(arg)
        {
        }

        #endregion


        #region Properties

        public string Title
        {
            // Index is inserted into the localized title format.
            get { return String.Format(CmMessages.Media.EditVideoView.WindowTitle, Index); }
        }

        #endregion


        #region Public methods

        public void Delete()
        {
            if (MediaFile == null)
                return;

            MediaFileLogic.Delete(MediaFile);
        }

        public void CreateNewMediaFile(string filePath)
        {
            // A missing inspection item leaves MediaFile unchanged and creates nothing.
            InspectionItem inspectionItem = InspectionItemLogic.GetById(_Arg.InspectionItemId);
            if (inspectionItem == null)
                return;

            MediaFile = MediaFileLogic.Create(inspectionItem, MediaFileType.Video, filePath, true);
        }

        public void Apply()
        {
            // Read-only views set no Result.
            if (IsReadonly)
                return;

            if (IsNew)
            {
                // CameraResult derives from DefaultViewModelResult, so callers can read HasChanges
                // in both branches and check IsVideoAdded for a new video.
                Result = new CameraResult
                {
                    IsVideoAdded = true,
                    HasChanges = true
                };
            }
            else
            {
                Result = new DefaultViewModelResult
                {
                    HasChanges = true
                };
            }
        }

        #endregion
    }
}
