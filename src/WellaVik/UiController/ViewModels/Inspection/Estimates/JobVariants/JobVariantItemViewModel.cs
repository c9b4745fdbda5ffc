/*
 * Wraps a JobVariantDto as a list row; JobVariantId and Description feed the jobs screen argument
 * built by JobVariantsViewModel.
 */
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.JobVariants
{
    public class JobVariantItemViewModel : DataModelBase<JobVariantDto>
    {
        public JobVariantItemViewModel(JobVariantDto dto) :
            base(dto)
        {
        }

        #region Properties

        internal string JobVariantId => DataContract.Id;
        public string Description => DataContract.Description;
        /// <summary>
        /// Derived from the DTO's HasSelectedItems, so there is no setter and no change
        /// notification for it.
        /// </summary>
        public bool IsSelected => DataContract.HasSelectedItems;

        #endregion //Properties
    }
}
