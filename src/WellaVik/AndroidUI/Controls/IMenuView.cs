/*
 * Declares a single parameterless void OnShow method for implementing views.
 */
namespace WellaVik.AndroidUI.Controls {
    public interface IMenuView
    {
        void OnShow();
    }
}
