/*
 * Wraps one schedule selection criterion as a selectable list item, with Caption and Details read
 * from its Name and Description.
 */
using WellaVik.UiController.Models.Base;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Interfaces;

namespace WellaVik.UiController.Models.Inspection
{
    public class ScheduleSelectionCriterionModel : DataModelBase<ScheduleSelectionCriterion>, ISelectable
    {
        private bool _IsSelected;
        public ScheduleSelectionCriterionModel(ScheduleSelectionCriterion dataContract) : base(dataContract)
        {

        }

        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                // Raises change notification only when the value actually differs.
                if (_IsSelected == value)
                    return;

                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public string Caption => DataContract.Name;
        public string Details => DataContract.Description;

    }
}
