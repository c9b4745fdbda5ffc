/*
 * Narrows a manufacturer-approved template one criterion at a time for the currently edited
 * inspection. OnShow loads the inspection and its stored template details, whose last server
 * response supplies the criteria that GetItems lists. Apply adds the selected criterion to the
 * previously selected filters and asks the server again. An error shows a dialog, and a returned
 * template closes the view with true. Otherwise the selection is cleared and the list reloads from
 * the new response for the next pick.
 */
using System.Collections.Generic;
using WellaVik.UiController.ViewModels.Base;
using OrmTest;
using System;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Ioc;

namespace WellaVik.UiController.Models.Inspection
{
    public class ScheduleSelectionCriterionViewModel : SingleSelectionItemsViewModelBase<ScheduleSelectionCriterion, ScheduleSelectionCriterionModel>
    {
        private OrmTest.Inspection _Inspection;
        /// <summary>
        /// Its LastReceivedVechicleData holds the latest server response and is replaced on each
        /// Apply.
        /// </summary>
        private ManufacturerApprovedTemplateDetails _ManufacturerApprovedTemplateDetails;

        public ScheduleSelectionCriterionViewModel()
        {
        }

        public override void OnShow()
        {
            _Inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
            // Runs before base.OnShow so the details are in place; GetItems dereferences them
            // without null checks.
            RetrieveManufacturerApprovedTemplateDetails();

            base.OnShow();
        }

        private void RetrieveManufacturerApprovedTemplateDetails()
        {
            // Throws InvalidOperationException in each of three cases: no template id on the
            // inspection, no stored details, or no received response.
            if (!_Inspection.ManufacturerApprovedTemplateId.HasValue)
                throw new InvalidOperationException();

            _ManufacturerApprovedTemplateDetails = ManufacturerApprovedTemplateLogic.GetById(_Inspection.ManufacturerApprovedTemplateId.Value);

            if (_ManufacturerApprovedTemplateDetails == null)
                throw new InvalidOperationException();

            if (_ManufacturerApprovedTemplateDetails.LastReceivedVechicleData == null)
                throw new InvalidOperationException();

        }

        public bool IsReady => SelectedItem != null;

        public void Apply()
        {
            if (!IsReady)
                return;

            // Built on the UI thread so the current SelectedItem is captured before loading
            // starts.
            var criteriaObject = CreateFilterCriteria();

            IsLoading = true;
            RunOnBackgroundThread(() =>
            {
                var res = ManufacturerApprovedTemplateLogic.GetManufacturerApprovedTemplateFromServer(_Inspection,
                    criteriaObject);

                // Stored before the error check, so an error response also becomes the last
                // received data.
                _ManufacturerApprovedTemplateDetails.LastReceivedVechicleData = res;
                RunOnUiThread(() =>
                {
                    if (res.ErrorCode != RepairLibrary.DataContract.API.Mobile.New.MobileApiErrorCode.Ok)
                    {
                        IsLoading = false;
                        IocHelper.Get<IDialogInterop>().ShowDialog(View, "Error", res.ErrorDetails, (x) =>
                        {
                            if (x.Result == DialogResult.Cancel)
                                View.Close(false);
                        }, "OK", null, "Close");
                        return;
                    }

                    if (res.Template != null)
                        View.Close(true);
                    else
                    {
                        // Without a template, the details are re-read so the list reloads from the
                        // response's new CurrentFilterItems.
                        SelectedItem = null;
                        RetrieveManufacturerApprovedTemplateDetails();
                        LoadDataImplement();
                        IsLoading = false;

                    }
                });

            });
        }

        protected override IList<ScheduleSelectionCriterion> GetItems()
        {
            return _ManufacturerApprovedTemplateDetails.LastReceivedVechicleData.CurrentFilterItems;
        }

        protected override void OnSelectionChanged()
        {
            base.OnSelectionChanged();
            OnPropertyChanged(nameof(IsReady));
        }

        private ManufacturerApprovedTemplateInfo CreateFilterCriteria()
        {
            // Example: with earlier selected filters [A] and B selected, the request carries [A,
            // B] with the inspection's KBA and VIN; with no earlier list it carries just [B].
            var tempList = this._ManufacturerApprovedTemplateDetails.LastReceivedVechicleData == null
                ? null
                : this._ManufacturerApprovedTemplateDetails.LastReceivedVechicleData.SelectedFilterList;

            if (tempList == null)
                tempList = new List<ScheduleSelectionCriterion>();

            tempList.Add(SelectedItem.DataContract);

            return new ManufacturerApprovedTemplateInfo
            {
                KBA = _Inspection.Kba,
                VIN = _Inspection.Vin,
                SelectedFilterList = tempList
            };
        }
    }
}
