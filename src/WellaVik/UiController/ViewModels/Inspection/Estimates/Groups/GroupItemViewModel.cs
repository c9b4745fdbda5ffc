/*
 * Wraps a GroupDto as a list row and reads its id, description and selection state straight from
 * the wrapped DTO.
 */
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.Groups
{
    public class GroupItemViewModel : DataModelBase<GroupDto>
    {
        public GroupItemViewModel(GroupDto dto) :
            base(dto)
        {
        }

        #region Properties

        internal string GroupId => DataContract.Id;
        public string Description => DataContract.Description;

        /// <summary>
        /// This is read-only: selection comes from the DTO's HasSelectedItems and cannot be toggled
        /// here.
        /// </summary>
        public bool IsSelected => DataContract.HasSelectedItems;

        #endregion //Properties
    }
}
