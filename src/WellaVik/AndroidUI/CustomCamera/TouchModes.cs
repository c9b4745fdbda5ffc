/*
 * Explicitly numbered zero through two, which makes NothingToHandle the default value.
 */
namespace WellaVik.AndroidUI.CustomCamera {
    public enum TouchModes {
        NothingToHandle = 0,
        TapToAutofocus  = 1,
        PinchToZoom     = 2
    }
}
