using OrmTest;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;

namespace WellaVik.Business.Common.Logic.Media
{
    /// <summary>
    /// Fetches a media file that is only on the server (its ExternalUrl) to the device.
    /// </summary>
    public static class MediaDownloadLogic
    {
        /// <summary>
        /// Downloads the file to targetFilePath, stores the path with the status Downloaded and hands
        /// the file to done. A failed download is logged and not reported.
        /// </summary>
        public static void RefreshMediaFile(MediaFile mediaFile, string targetFilePath, bool inBackground, Action<MediaFileRefreshedEventArgs> done)
        {
            Action download = () =>
            {
                try
                {
                    IocHelper.Get<IWebInterop>().DownloadFile(mediaFile.ExternalUrl, targetFilePath);
                }
                catch (Exception ex)
                {
                    LogHelper.WarnException("Media file download failed", ex);
                    return;
                }
                MediaFileHelpers.SetFilePath(mediaFile, targetFilePath);
                mediaFile.Status = MediaFileStatus.Downloaded;
                MediaFileLogic.Save(mediaFile);
                done?.Invoke(new MediaFileRefreshedEventArgs(mediaFile));
            };

            if (inBackground)
                IocHelper.Get<IBackgroundThreadRunner>().RunOnBackgroundThread(download, nameof(RefreshMediaFile));
            else
                download();
        }
    }
}
