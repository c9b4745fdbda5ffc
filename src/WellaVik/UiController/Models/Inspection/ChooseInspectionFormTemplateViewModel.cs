/*
 * Lists the inspection form templates available for the currently edited inspection and applies
 * the user's single choice. LoadDataImplement caches the list and the stored template, restores
 * that template as the selection and clears IsDirty, while later selection changes set IsDirty and
 * refresh the button caption. Apply closes without work when nothing changed. Otherwise it marks
 * the inspection as using a manufacturer-approved template, fetches one from the server (possibly
 * opening ScheduleSelectionCriterionViewModel), or clears that mark and makes the chosen template
 * current. Refresh sends a ManualDataRefreshCommand over the bus, and the subscribed
 * DataRefreshEndedEvent handler reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Business;
using OrmTest;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events;

namespace WellaVik.UiController.Models.Inspection
{
    public class ChooseInspectionFormTemplateViewModel : SingleSelectionItemsViewModelBase<InspectionFormTemplate, InspectionFormTemplateModel>,
        IHandleMessage<DataRefreshEndedEvent>
    {
        #region Fields

        /// <summary>
        /// Subscribed in the constructor so this instance receives DataRefreshEndedEvent after a
        /// Refresh.
        /// </summary>
        private readonly IMessageBus _bus;
        /// <summary>
        /// Filled by LoadDataImplement and returned unchanged by GetItems.
        /// </summary>
        private IList<InspectionFormTemplate> _InspectionFormTemplateList;
        private bool _IsDirty;
        private string _PleaseWaitText;
        /// <summary>
        /// Template stored for the inspection when the list was loaded; Apply compares against its
        /// Id to skip re-applying the same choice.
        /// </summary>
        private InspectionFormTemplate _SelectedInspectionFormTemplate;

        #endregion


        #region Constructors

        public ChooseInspectionFormTemplateViewModel(IMessageBus bus)
        {
            PleaseWaitText = CmMessages.InspectionFormTemplateSelection.LoadingPopupText;
            _bus = bus ?? throw new ArgumentNullException("bus");
            _bus.Subscribe(this);
        }

        #endregion


        #region Public properties

        public bool IsDirty
        {
            get => _IsDirty;
            private set
            {
                if (_IsDirty == value)
                    return;

                _IsDirty = value;
                OnPropertyChanged("IsDirty");
            }
        }

        public string PleaseWaitText
        {
            get => _PleaseWaitText;
            private set
            {
                if (_PleaseWaitText == value)
                    return;

                _PleaseWaitText = value;
                OnPropertyChanged("PleaseWaitText");
            }
        }

        /// <summary>
        /// Shows Done when a template that is not manufacturer-approved is selected, because Apply
        /// then closes the view. Shows Next otherwise, including with no selection, because a
        /// manufacturer-approved choice may open the criterion view. Being computed, it is raised
        /// by hand after loads and selection changes.
        /// </summary>
        public string NextButtonCaption =>
            SelectedItem != null && !SelectedItem.DataContract.IsManufacturerApprovedTemplate
                ? CmMessages.InspectionFormTemplateSelection.DoneButtonCaption
                : CmMessages.InspectionFormTemplateSelection.NextButtonCaption;

        #endregion

        #region Public methods

        public override void OnShow()
        {
            // Apply and Refresh switch the text to the processing message, so each showing
            // restores the loading message.
            PleaseWaitText = CmMessages.InspectionFormTemplateSelection.LoadingPopupText;

            base.OnShow();
        }

        public void Apply()
        {
            // Three cases close without saving: no selection change since loading, no selection at
            // all, or the same template Id as the stored one.
            if (IsDirty == false)
            {
                View.Close(false);
                return;
            }

            if (SelectedItem == null)
            {
                View.Close(false);
                return;
            }

            if (_SelectedInspectionFormTemplate != null && _SelectedInspectionFormTemplate.Id == SelectedItem.DataContract.Id)
            {
                View.Close(false);
                return;
            }

            PleaseWaitText = CmMessages.InspectionFormTemplateSelection.ProcessingPopupText;
            // Read on the UI thread and captured by the background lambdas below.
            var currentlyEditedInspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
            if (SelectedItem.DataContract.IsManufacturerApprovedTemplate)
            {
                // A fake entry without details is fetched from the server using the inspection's
                // KBA and VIN; with details already present, the criterion view opens directly.
                if (SelectedItem.DataContract.IsFake)
                {
                    if (SelectedItem.DataContract.ManufacturerApprovedTemplateDetails == null)
                    {
                        IsLoading = true;
                        RunOnBackgroundThread(() =>
                        {
                            var res = ManufacturerApprovedTemplateLogic.GetManufacturerApprovedTemplateFromServer(currentlyEditedInspection, new RepairLibrary.DataContract.API.Mobile.New.ManufacturerApprovedTemplateInfo{ KBA = currentlyEditedInspection.Kba, VIN = currentlyEditedInspection.Vin });

                            RunOnUiThread(() =>
                            {
                                IsLoading = false;

                                // A null response only ends loading and leaves this view open.
                                if (res == null)
                                    return;

                                if (res.ErrorCode != RepairLibrary.DataContract.API.Mobile.New.MobileApiErrorCode.Ok)
                                {
                                    // Choosing the button reported as Cancel closes this view; any
                                    // other choice leaves it open.
                                    IocHelper.Get<IDialogInterop>().ShowDialog(View, "Error", res.ErrorDetails, (x) =>
                                    {
                                        if (x.Result == DialogResult.Cancel)
                                            View.Close(false);
                                    }, "OK", null, "Close");
                                    return;
                                }

                                // A returned template ends the selection; without one, the
                                // criterion view opens only when the server sent at least one
                                // filter item.
                                if (res.Template != null)
                                    View.Close(false);
                                else
                                {
                                    if (res.CurrentFilterItems != null && res.CurrentFilterItems.Count > 0)
                                    {
                                        IocHelper.Get<IApp>().ShowView<ScheduleSelectionCriterionViewModel>(View, null);
                                    }
                                }
                            });

                        });
                    }
                    else
                    {
                        IocHelper.Get<IApp>().ShowView<ScheduleSelectionCriterionViewModel>(View, null);
                    }

                    return;
                }

                // A real manufacturer-approved template only needs the flag on the inspection, and
                // it is saved just when the flag changes.
                if (!currentlyEditedInspection.IsManufacturerApprovedTemplateSelected)
                {
                    currentlyEditedInspection.IsManufacturerApprovedTemplateSelected = true;
                    InspectionLogic.Save(currentlyEditedInspection);
                }

                View.Close(false);
                return;
            }

            IsLoading = true;
            // Any other template clears the manufacturer flag and becomes current off the UI
            // thread, then the view closes on the UI thread.
            RunOnBackgroundThread(() =>
            {
                if (currentlyEditedInspection.IsManufacturerApprovedTemplateSelected)
                {
                    currentlyEditedInspection.IsManufacturerApprovedTemplateSelected = false;
                    InspectionLogic.Save(currentlyEditedInspection);
                }

                InspectionFormTemplateLogic.SetCurrent(SelectedItem.DataContract);

                RunOnUiThread(() =>
                {
                    IsLoading = false;

                    View.Close(false);
                });
            });
        }

        public void Refresh()
        {
            PleaseWaitText = CmMessages.InspectionFormTemplateSelection.ProcessingPopupText;

            IsLoading = true;
            RunOnBackgroundThread(() =>
            {
                // IsLoading stays true until the DataRefreshEndedEvent handler clears it.
                _bus.Run(new ManualDataRefreshCommand());
            });
        }

        #endregion

        #region Data loading

        protected override void LoadDataImplement()
        {
            // Assigned before the base call because GetItems only returns this cached field; the
            // out parameter fills the stored template.
            _InspectionFormTemplateList = InspectionFormTemplateLogic.GetForCurrentlyEditedInspection(out _SelectedInspectionFormTemplate);

            base.LoadDataImplement();

            // Restores the stored template by Id, or null when it is absent from the new list.
            SelectedItem = _SelectedInspectionFormTemplate == null
                ? null
                : Items.FirstOrDefault(x => x.DataContract.Id == _SelectedInspectionFormTemplate.Id);
            // Cleared after the selection is restored so a fresh load starts unchanged.
            IsDirty = false;
            OnPropertyChanged("NextButtonCaption");
        }

        protected override IList<InspectionFormTemplate> GetItems()
        {
            return _InspectionFormTemplateList;
        }

        #endregion

        #region Selection

        protected override void OnSelectionChanged()
        {
            base.OnSelectionChanged();

            OnPropertyChanged("NextButtonCaption");
            IsDirty = true;
        }

        #endregion

        #region IHandleMessage

        void IHandleMessage<DataRefreshEndedEvent>.Handle(DataRefreshEndedEvent msg)
        {
            // Reloads the list and ends the loading state that Refresh started, on the UI thread
            // like the other post-background steps here.
            RunOnUiThread(() =>
            {
                LoadDataImplement();
                IsLoading = false;
            });
        }

        #endregion

    }
}
