/*
 * Saves an arbitrary state object and reads a saved state back as TState.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IModelStateInterop
    {
        void SaveState(object state);

        TState ReadSavedState<TState>();
    }
}
