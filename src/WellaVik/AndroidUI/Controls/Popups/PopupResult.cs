/*
 * Enumerates five popup outcomes; No has value zero, so it is the default.
 */
namespace WellaVik.AndroidUI.Controls.Popups {
    public enum PopupResult {
        No,
        Cancel,
        Success,
        Error,
        Negative
    }
}
