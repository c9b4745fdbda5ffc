#region

using RepairLibrary.DataContract.API.Mobile.New;

#endregion

namespace OrmTest
{
    /// <summary>
    /// Upload of an inspection: form start, item start, files (start, chunks, complete with the
    /// checksum), item complete, form complete.
    /// </summary>
    public partial class CM4LibraryMobileClient
    {
        public UploadInspectionFormStartResult UploadInspectionFormStart(UploadInspectionFormStartInfo info)
        {
            return Call<UploadInspectionFormStartResult>(nameof(UploadInspectionFormStart), info);
        }

        public UploadInspectionItemStartResult UploadInspectionItemStart(UploadInspectionItemStartInfo info)
        {
            return Call<UploadInspectionItemStartResult>(nameof(UploadInspectionItemStart), info);
        }

        public MobileApiResult UploadFileStart(UploadFileStartInfo info)
        {
            return Call<MobileApiResult>(nameof(UploadFileStart), info);
        }

        /// <summary>
        /// Sends count bytes of buffer as the part of the file that begins at offset. The request can be
        /// aborted (IRequestHelper.StopResponseWaitingForAbortableRequest): it then answers null.
        /// </summary>
        public MobileApiResult UploadFileChunk(Guid fileKey, long offset, byte[] buffer, int count)
        {
            return _RequestHelper.Request<MobileApiResult>(_AppInfo.BaseApiUrl, nameof(UploadFileChunk) + "?fileKey=" + fileKey + "&offset=" + offset,
                stream => stream.Write(buffer, 0, count), null, forcePost: true, canAbort: true);
        }

        public UploadFileCompleteResult UploadFileComplete(UploadFileCompleteInfo info)
        {
            return Call<UploadFileCompleteResult>(nameof(UploadFileComplete), info);
        }

        public UploadInspectionItemCompleteResult UploadInspectionItemComplete(UploadInspectionItemCompleteInfo info)
        {
            return Call<UploadInspectionItemCompleteResult>(nameof(UploadInspectionItemComplete), info);
        }

        public UploadInspectionFormCompleteResult UploadInspectionFormComplete(UploadInspectionFormCompleteInfo info)
        {
            return Call<UploadInspectionFormCompleteResult>(nameof(UploadInspectionFormComplete), info);
        }
    }
}
