/*
 * Requires implementing screens to carry a settable ParentScreen property of type MainViewNew.
 */
namespace WellaVik.AndroidUI.Views.FastTransitionRefactoring {
    using WellaVik.AndroidUI.Views.Main;

    public interface ITabScreen
    {
        MainViewNew ParentScreen { get; set; }
    }
}
