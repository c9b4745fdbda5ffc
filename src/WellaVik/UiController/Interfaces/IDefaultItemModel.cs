/*
 * A view model exposing a Caption and a separate Details text.
 */
namespace WellaVik.UiController.Interfaces
{
    public interface IDefaultItemModel : IHaveCaption, IViewModel
    {
        string Details { get; }
    }
}
