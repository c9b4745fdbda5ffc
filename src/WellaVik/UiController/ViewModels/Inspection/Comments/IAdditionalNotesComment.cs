/*
 * Callbacks that receive an inspection when it is loaded and when changes are applied.
 */
namespace WellaVik.UiController.ViewModels.Inspection.Comments
{
    public interface IAdditionalNotesComment
    {
        void OnApply(OrmTest.Inspection inspection);

        void OnLoad(OrmTest.Inspection inspection);
    }
}
