/*
 * Four camera outcome values; Ok has value zero, so it is the default.
 */
namespace WellaVik.AndroidUI.CustomCamera.Camera_Enums {
    public enum CameraResult {
        Ok,
        Cancel,
        Error,
        OutOFMemory
    }
}
