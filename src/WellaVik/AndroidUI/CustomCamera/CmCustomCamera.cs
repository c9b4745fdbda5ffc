namespace WellaVik.AndroidUI.CustomCamera
{
    /// <summary>
    /// The app's camera: request codes under which the system camera apps return a photo or a video.
    /// </summary>
    public class CmCustomCamera
    {
        public const int NATIVE_PHOTO_CAMERA_REQUEST_CODE = 1001;

        public const int NATIVE_VIDEO_CAMERA_REQUEST_CODE = 1002;
    }
}
