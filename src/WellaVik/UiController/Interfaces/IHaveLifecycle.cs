/*
 * Adds show and hide callbacks to the destruction contract of IDestroyable.
 */
using WellaVik.Common.Interfaces;

namespace WellaVik.UiController.Interfaces
{
    public interface IHaveLifecycle : IDestroyable
    {
        void OnShow();

        void OnHide();
    }
}
