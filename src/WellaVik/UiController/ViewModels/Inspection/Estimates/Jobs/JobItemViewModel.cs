/*
 * Wraps a JobDto as a selectable row whose IsSelected writes through to the DTO. The row never
 * toggles itself: ToggleSelection only raises ToggleSelectionRequested, and JobsViewModel, which
 * subscribes when it creates the row, flips the flag and sends the bus command.
 */
using System;
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.Estimates.Jobs
{
    public class JobItemViewModel : DataModelBase<JobDto>
    {
        #region Fields

        public bool _isSelected;

        #endregion //Fields

        #region Constructors

        public JobItemViewModel(JobDto dto) :
            base(dto)
        {
        }

        #endregion //Constructors

        #region Properties

        internal string JobId => DataContract.Id;
        public string Description => DataContract.Description;

        public bool IsSelected
        {
            get => DataContract.IsSelected;

            // The internal setter changes the DTO's own IsSelected and notifies only when the
            // value actually changes; code outside this assembly can only request a toggle.
            internal set
            {
                if (DataContract.IsSelected == value) return;

                DataContract.IsSelected = value;

                OnPropertyChanged(nameof(IsSelected));
            }
        }

        #endregion //Properties

        #region Methods

        public void ToggleSelection()
        {
            ToggleSelectionRequested?.Invoke(this, EventArgs.Empty);
        }

        #endregion //Methods

        #region Events

        public event EventHandler ToggleSelectionRequested;

        #endregion //Events
    }
}
