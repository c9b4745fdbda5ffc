/*
 * Three length options; Short has value zero, so an unset field means Short.
 */
namespace WellaVik.AndroidUI.Controls {
    public enum ToastLenght {
        Short,
        Normal,
        Long
    }
}
