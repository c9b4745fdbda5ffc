namespace WellaVik.AndroidUI.Interop
{
    /// <summary>
    /// A presenter of a view model of type TModel.
    /// </summary>
    public interface IViewModelPresenter<TModel> : IViewModelPresenter
    {
    }
}
