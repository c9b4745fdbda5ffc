/*
 * Four overlay kinds; CaptureVideo has value zero, so it is the default.
 */
namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media {
    public enum VideoOverlayType {
        CaptureVideo,
        ApplyVideo,
        PreviewVideo,
        ReadOnly
    }
}
