/*
 * Event data that hands a refreshed media file record to its subscribers.
 */
namespace WellaVik.Business.Common.Logic.Media
{
    public class MediaFileRefreshedEventArgs : System.EventArgs
    {
        public MediaFileRefreshedEventArgs(OrmTest.MediaFileBase mediaInfo)
        {
            MediaInfo = mediaInfo;
        }

        /// <summary>
        /// Set only by the constructor, so handlers can read it but not replace it.
        /// </summary>
        public OrmTest.MediaFileBase MediaInfo { get; private set; }
    }
}
