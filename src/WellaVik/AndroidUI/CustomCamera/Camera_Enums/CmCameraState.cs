/*
 * Six camera states; Initialized has value zero, so an unassigned state reads Initialized.
 */
namespace WellaVik.AndroidUI.CustomCamera.Camera_Enums {
    public enum CmCameraState {
        Initialized,
        Previewing,
        CapturingVideo,
        Stopped,
        Broken,
        Released,
    }
}
