/*
 * Three overlay kinds; TakePhoto has value zero, so it is the default.
 */
namespace WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media {
    public enum ImageOverlayType {
        TakePhoto,
        EditPhoto,
        ReadOnly
    }
}
