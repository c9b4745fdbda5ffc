/*
 * A host view whose menu can be hidden on request.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IHostView
    {
        void HideMenu();
    }
}
