/*
 * Exposes a read-only ViewModel typed as object, so callers must cast it.
 */
namespace WellaVik.AndroidUI.Interop
{
    public interface IViewModelProvider
    {
        object ViewModel { get; }
    }
}
