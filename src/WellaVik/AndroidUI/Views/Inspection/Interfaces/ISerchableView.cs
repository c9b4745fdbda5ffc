/*
 * Declares a single parameterless HideKeyboard method for implementing views.
 */
namespace WellaVik.AndroidUI.Views.Inspection.Interfaces {
    public interface ISerchableView {
        void HideKeyboard();
    }
}
