/*
 * Declares one method that returns an Android Context from the implementing presenter.
 */
namespace WellaVik.AndroidUI.Interop {
    using global::Android.Content;

    public interface IViewModelPresenter
    {
        Context GetAndroidContext();
    }
}
