using System.IO;
using OrmTest;
using WellaVik.Common.Ioc;

namespace WellaVik.Business
{
    /// <summary>
    /// Media rows keep their file path relative to the media folder of IDirectoryProvider, so the files
    /// are found again when the app's folder moves; a path outside that folder is kept whole.
    /// </summary>
    public static class MediaFileHelpers
    {
        /// <summary>
        /// Null for a missing file row or an empty path.
        /// </summary>
        public static string GetFullFilePath(MediaFileBase mediaFile)
        {
            return mediaFile == null ? null : GetFullFilePath(mediaFile.FilePath);
        }

        public static string GetFullFilePath(string filePath)
        {
            string root = GetMediaRoot();
            if (string.IsNullOrEmpty(filePath) || root == null)
                return string.IsNullOrEmpty(filePath) ? null : filePath;
            return Path.Combine(root, filePath);
        }

        public static void SetFilePath(MediaFileBase mediaFile, string filePath)
        {
            string root = GetMediaRoot();
            if (root != null && !string.IsNullOrEmpty(filePath) && Path.IsPathRooted(filePath))
            {
                string relative = Path.GetRelativePath(root, filePath);
                if (!relative.StartsWith("..") && !Path.IsPathRooted(relative))
                    filePath = relative;
            }
            mediaFile.FilePath = filePath;
        }

        private static string GetMediaRoot()
        {
            return IocHelper.Get<IDirectoryProvider>()?.GetMediaRootDirectory();
        }
    }
}
