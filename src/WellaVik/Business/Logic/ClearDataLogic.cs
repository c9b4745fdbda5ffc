using System.IO;
using OrmTest;

namespace WellaVik.Business.Logic
{
    /// <summary>
    /// Frees the device of media the server holds: the local copies of uploaded or downloaded files are
    /// deleted and their rows marked ServerOnly.
    /// </summary>
    public static class ClearDataLogic
    {
        public static void DeleteMediaFilesManually()
        {
            DeleteLocalCopies<MediaFile>();
            DeleteLocalCopies<SignatureMediaFile>();
            DeleteLocalCopies<DeliverySignatureMediaFile>();
            DeleteLocalCopies<TechnicianSignatureMediaFile>();
        }

        private static void DeleteLocalCopies<T>() where T : MediaFileBase, new()
        {
            List<T> files;
            lock (DbContext.Locker)
            {
                files = DbContext.DB.Table<T>().Where(x => x.Status == MediaFileStatus.Uploaded || x.Status == MediaFileStatus.Downloaded).ToList();
            }
            foreach (T file in files)
            {
                string fullPath = MediaFileHelpers.GetFullFilePath(file);
                if (!string.IsNullOrEmpty(fullPath) && File.Exists(fullPath))
                    File.Delete(fullPath);
                file.FilePath = null;
                file.Status = MediaFileStatus.ServerOnly;
                DbContext.Update(file);
            }
        }
    }
}
