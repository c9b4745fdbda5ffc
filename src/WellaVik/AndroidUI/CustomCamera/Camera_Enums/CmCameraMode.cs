/*
 * Four camera modes; an unassigned mode field defaults to TakePhoto, value zero.
 */
namespace WellaVik.AndroidUI.CustomCamera.Camera_Enums {
    public enum CmCameraMode {
        TakePhoto,
        CaptureVideo,
        ScanVin,
        RecognizePlate
    }
}
