/*
 * Accepts a single untyped argument passed in by the caller.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IHaveArg
    {
        void SetArg(object arg);
    }
}
