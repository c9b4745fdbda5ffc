/*
 * Exposes a read-only IsDirty flag for the implementing object.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IHaveIsDirty
    {
        bool IsDirty { get; }
    }
}
