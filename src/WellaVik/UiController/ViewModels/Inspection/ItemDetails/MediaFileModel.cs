/*
 * Read-only wrapper over a ShortMediaFileInfo that exposes its fields and derives a caption and
 * view, delete and overlay flags from its Type and Status.
 */
using WellaVik.UiController.Models.Base;
using OrmTest;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails
{
    using WellaVik.Common.Constants;
    using OrmTest;
    using WellaVik.Common.Helpers;
    public class MediaFileModel : DataModelBase<ShortMediaFileInfo>
    {
        public MediaFileModel(ShortMediaFileInfo dataContract) : base(dataContract) { }
        public string Caption
        {
            get
            {
                // Any type other than Image gets the video caption; both formats take the file's
                // Index.
                return this.DataContract.Type == MediaFileType.Image
                    ? string.Format(CmMessages.Media.PhotoCaptionFormat, DataContract.Index)
                    : string.Format(CmMessages.Media.VideoCaptionFormat, DataContract.Index);
            }
        }
        /// <summary>
        /// Files with Error or ServerOnly status cannot be viewed; every other status can.
        /// </summary>
        public bool CanView { get { return this.DataContract.Status.NotIn(MediaFileStatus.Error, MediaFileStatus.ServerOnly); } }
        /// <summary>
        /// Deletion is allowed only for ReadyForUpload and ForcedUploadMarked.
        /// </summary>
        public bool CanDelete { get { return this.DataContract.Status == MediaFileStatus.ReadyForUpload || this.DataContract.Status == MediaFileStatus.ForcedUploadMarked; } }
        /// <summary>
        /// Reported only for images, even if the contract sets HasOverlays on another type.
        /// </summary>
        public bool HasOverlays { get { return this.DataContract.HasOverlays && this.DataContract.Type == MediaFileType.Image; } }
        public MediaFileType Type { get { return this.DataContract.Type; } }
        public MediaFileStatus Status { get { return this.DataContract.Status; } }
        public int Id { get { return this.DataContract.Id; } }
        public int Index { get { return this.DataContract.Index; } }
        public int InspectionItemId { get { return this.DataContract.InspectionItemId; } }
    }
}
