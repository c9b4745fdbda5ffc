/*
 * Wraps an OperationDto as a list row; OperationId and Description feed the job variants argument
 * built in OperationsViewModel.
 */
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.Operations
{
    public class OperationItemViewModel : DataModelBase<OperationDto>
    {
        public OperationItemViewModel(OperationDto dto) :
            base(dto)
        {
        }

        #region Properties

        internal string OperationId => DataContract.Id;
        public string Description => DataContract.Description;

        /// <summary>
        /// Taken from the DTO's HasSelectedItems; there is no setter and no change notification.
        /// </summary>
        public bool IsSelected => DataContract.HasSelectedItems;

        #endregion //Properties
    }
}
