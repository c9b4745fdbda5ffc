/*
 * Runs a reception screen for one inspection. UpdateData loads the inspection being edited and its
 * vehicle info inside a database operation, applies them, and when appointments are allowed,
 * fetches appointment details on a background thread and applies them on the UI thread. Apply
 * commits any open field editors and saves the inspection. It may then start a manufacturer
 * template lookup, validate the order, and either defer to the base Apply or send a command that
 * creates an order in the DMS, whose result comes back through OnOrderCreated. Plate and VIN
 * changes look for today's appointment and rebuild the inspection from it, or else fall back to a
 * customer vehicle search.
 */
using System;
using System.Threading.Tasks;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Appointments;
using WellaVik.Business.Inspections.QueryStack.Services;
using WellaVik.Business.Inspections.QueryStack.Services.Appointments;
using WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;
using WellaVik.Common;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Helpers;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.UiController.Models.Inspection;

namespace OrmTest
{
    /// <summary>
    /// Event arguments that carry the InspectionItemModel passed to the constructor, readable only
    /// through the property.
    /// </summary>
    public class InspectionItemRemovedEventArgd : EventArgs
    {
        public InspectionItemRemovedEventArgd(InspectionItemModel inspectionItemModel)
        {
            InspectionItemModel = inspectionItemModel;
        }

        public InspectionItemModel InspectionItemModel { get; private set; }
    }

    public class InspectionReceptionViewModel : ReceptionViewModelBase
    {
        /// <summary>
        /// Set while a plate or VIN appointment lookup is running, so a second change arriving
        /// meanwhile is ignored. It is cleared when no appointment is found and in the finally
        /// block of LoadDataFromAppointmentDetailed.
        /// </summary>
        private bool _isLoadingAppointmentsDetail = false;

        public override string AppointmentId => _Inspection?.CmosAppointmentId;

        public InspectionReceptionViewModel(IMessageBus bus, IAppointmentsQueryService appointmentQueryService,
			IDeliveryTimeService deliveryTimeService,
			IOrderTypeService orderTypeService) : base(bus, appointmentQueryService, deliveryTimeService, orderTypeService)
        {
        }

		/// <summary>
		/// True only when a signature exists, electronic delivery signatures are enabled and the
		/// inspection has an OriginalInspectionId; a null inspection gives false.
		/// </summary>
		public override bool ShowDeliverySignature
		{
			get
			{
				if (HasSignature && AppStateLogic.Instance.EnableElectronicDeliverySignature)
				{
					return _Inspection?.OriginalInspectionId != null;
				}
				else
					return false;
				
			}
		}

        /// <summary>
        /// Loads and applies the inspection first, because the appointment condition below reads
        /// _Inspection.CmosAppointmentId.
        /// </summary>
        protected override async Task UpdateData()
        {
            var loadingData = LoadData();
			SetLoadedData(loadingData);

			if (!string.IsNullOrEmpty(_Inspection.CmosAppointmentId) && AppStateLogic.Instance.AllowSeeAppointments)
			{
				// The detail request runs off the UI thread; only applying its result goes back to
				// the UI thread.
				RunOnBackgroundThread(() =>
				{
					LoadDataAppointment();
					RunOnUiThread(async () => await SetLoadedDataAppintment());
				});
			}
		}

		/// <summary>
		/// Technicians see consumer information only if the setting allows it or the inspection's
		/// original is not on the server; every other job title always sees it.
		/// </summary>
		public override bool ShowConsumerInformation
		{
			get
			{
				return AppStateLogic.Instance.ShowConsumerInformationToTechnicians
				|| UserLogic.CurrentUser.JobTitle != CmMessages.LogOut.JobTitle.Technician
				|| !InspectionLogic.IsOriginalOnServer(_Inspection);
			}
		}

		protected void SetLoadedData(LoadingData loadingData)
		{
			// Property-changed notifications are switched off for the whole reload and switched
			// back on at the end.
			SupressPropertyChangedNotifications = true;

			var wasSetInspection = _Inspection != null;
			var oldAudioCount = AudioCount;
			SetLoadDataImplement(loadingData.Inspection, loadingData.VehicleInfo);

			// A first load never marks the screen dirty; on a reload, audio going from 2 to 3
			// items marks it dirty, while an unchanged count leaves IsDirty as it was.
			if (wasSetInspection && oldAudioCount != AudioCount)
			{
				IsDirty = true;
			}

			SupressPropertyChangedNotifications = false;
		}

		public override void Apply()
		{
			var wasEdited = false;

			// Each open editor is closed to commit its value, and the fact is remembered.
			if (RoNumberFieldModel.IsEditing)
			{
				RoNumberFieldModel.IsEditing = false;
				wasEdited = true;
			}

			if (TypedVinFieldModel.IsEditing)
			{
				TypedVinFieldModel.IsEditing = false;
				wasEdited = true;
			}

			if (PlatesFieldModel.IsEditing)
			{
				PlatesFieldModel.IsEditing = false;
				wasEdited = true;
			}

			if (KbaFieldModel.IsEditing)
			{
				KbaFieldModel.IsEditing = false;
				wasEdited = true;
			}

			if (TowerFieldModel.IsEditing)
			{
				TowerFieldModel.IsEditing = false;
				wasEdited = true;
			}

			// Saving comes before the early return, so values committed by closing editors are
			// persisted. When any editor was open, this Apply stops here and a later Apply
			// continues the flow.
			InspectionLogic.Save(_Inspection);

			if (wasEdited)
				return;

			// The template search needs a KBA when the KBA field is in use, otherwise a VIN. If
			// the value is empty, the search is skipped and Apply goes on to validation.
			if (_NeedCheckFormManufacturerApprovedTemplate && AppStateLogic.Instance.UseManufacturerApprovedTemplateFeature && UserSettingsLogic.Instance.AutomaticallySetManufacturerTemplate)
			{
				bool shouldSearch = true;

				if (AppStateLogic.Instance.UseKbaField)
				{
					if (string.IsNullOrEmpty(_Inspection.Kba))
						shouldSearch = false;
				}
				else
				{
					if (string.IsNullOrEmpty(_Inspection.Vin))
						shouldSearch = false;
				}

				if (shouldSearch)
				{
					SearchForManufacturerApprovedTemplate();
					// Clearing the flag lets the next Apply skip the search and reach validation.
					_NeedCheckFormManufacturerApprovedTemplate = false;
					return;
				}
			}

			if (!ValidateOrder())
				return;

			// An order is created in the DMS only when the integration is on and the inspection
			// has no RO number yet.
			if (!AppStateLogic.Instance.VehicleReceptionIntegrationEnabled || !string.IsNullOrEmpty(_Inspection?.RoNumber))
			{
				base.Apply();
				return;
			}

			CreateOrderInDms();
		}

		protected void CreateOrderInDms()
		{
			// IsLoading stays on until the order-created event closes the view; nothing here
			// resets it.
			IsLoading = true;

			RunOnBackgroundThread(() =>
			{
				_bus.Run(new CreateOrderInDms
				{
					InspectionId = _Inspection.Id
				});
			});	
		}

		protected override void OnOrderCreated(RepairOrderCreatedEvent evt)
		{
			// Stores the DMS RO number on the inspection and saves it before closing the view.
			_Inspection.RoNumber = evt.RoNumber;
			InspectionLogic.Save(_Inspection);
			View.Close(false);
		}

		private void SearchForManufacturerApprovedTemplate()
		{
			IsLoading = true;

			RunOnBackgroundThread(() =>
			{
				// The server request runs in the background; every outcome is handled on the UI
				// thread.
				var res = ManufacturerApprovedTemplateLogic.GetManufacturerApprovedTemplateFromServer(_Inspection, new ManufacturerApprovedTemplateInfo { KBA = _Inspection.Kba, VIN = _Inspection.Vin });

				RunOnUiThread(() =>
				{
					IsLoading = false;
					if (res == null)
						return;
					
					// An error shows a dialog. The positive choice reopens the KBA or VIN editor,
					// and the other choice closes the view.
					if(res.ErrorCode != MobileApiErrorCode.Success)
					{
                        // Uses the offline header text when the server sends no error details.
                        var message = string.IsNullOrEmpty(res.ErrorDetails) ? CmMessages.RequestAuthentication.HeaderDeviceOffine : res.ErrorDetails;

                        IocHelper.Get<IDialogInterop>().ShowDialog(View, AppStateLogic.Instance.UseKbaField ? CmMessages.ManufacturerApprovedTemplateReceiptErrorPopup.KbaNotRecognizedTitle : CmMessages.ManufacturerApprovedTemplateReceiptErrorPopup.VinNotRecognizedTitle, message, x => 
                        {
                            if (x.Result == DialogResult.Positive)
                            {
                                if (AppStateLogic.Instance.UseKbaField)
                                    KbaFieldModel.IsEditing = true;
                                else
                                {
                                    // A scanned VIN is moved into the typed field and cleared, so
                                    // the user edits the scanned value.
                                    if(!string.IsNullOrEmpty(ScannedVin))
                                    {
                                        TypedVinFieldModel.Value = ScannedVin;
                                        ScannedVin = null;
                                    }

                                    TypedVinFieldModel.IsEditing = true;
                                }
                                    
                            }
                            else
                                View.Close(false);
                        }, AppStateLogic.Instance.UseKbaField ? CmMessages.ManufacturerApprovedTemplateReceiptErrorPopup.ReEnterKba : CmMessages.ManufacturerApprovedTemplateReceiptErrorPopup.ReEnterVin, CmMessages.ManufacturerApprovedTemplateReceiptErrorPopup.Close);
					}
					else if (res.Template != null)
					{
						// A template was found, so reception is finished.
						View.Close(false);
					}
					else if(res.CurrentFilterItems != null && res.CurrentFilterItems.Count > 0)
					{
						// No template, but more vehicle information is needed: offers to open the
						// schedule selection criterion screen.
						IocHelper.Get<IDialogInterop>().ShowDialog(View, "", CmMessages.RoAndVin.PopUpMessageWhenMoreVehicleInformationNeeded.Message, 
							x =>
							{
								if (x.Result == DialogResult.Positive)
								{
									IocHelper.Get<IApp>().ShowView<ScheduleSelectionCriterionViewModel>(View, null);
								}
							}, CmMessages.RoAndVin.PopUpMessageWhenMoreVehicleInformationNeeded.YesText, CmMessages.RoAndVin.PopUpMessageWhenMoreVehicleInformationNeeded.NoText);
					}
				}); 
			});
			
		}

		private void LoadDataAppointment()
		{
			// Repeats the UpdateData guard, so the method is harmless when called on its own.
			if (string.IsNullOrEmpty(_Inspection.CmosAppointmentId) || !AppStateLogic.Instance.AllowSeeAppointments)
				return;

			try
			{
				var result = _AppointmentQueryService.GetAppointmentsDetails(
					new GetAppointmentDetailsInfo {
						Id = _Inspection.CmosAppointmentId
					}
				);
				
				if (result == null)
					return;

				// The details are assigned before the token check, so an answer carrying
				// InvalidAccessToken still replaces AppointmentDetails.
				AppointmentDetails = result?.Appointment;

				if(result.ErrorCode == MobileApiErrorCode.InvalidAccessToken)
				{
					UserLogic.RefreshFromServer();
				}
			}
			catch(Exception ex)
			{
				// Failures are logged as warnings and swallowed, so the background work never
				// throws.
				LogHelper.WarnException(ex);
			}
		}

		protected void SearchForExistingInspectionWithSameRoNumber()
		{
			if (string.IsNullOrEmpty(_Inspection.RoNumber))
				return;

			// If matches are found, the user may merge into the first one; otherwise the RO editor
			// is reopened.
			var inspectionsWithSameRoNumber = InspectionLogic.SearchExistingWithSameRoNumber(_Inspection);

			if (inspectionsWithSameRoNumber.Count > 0)
			{
				IocHelper.Get<IDialogInterop>().ShowDialog(View,
					CmMessages.NewRepair.UserTypesRONumberMatchingExistingRONumber.Header,
					CmMessages.NewRepair.UserTypesRONumberMatchingExistingRONumber.Body,
					async (x) =>
					{
						if (x.Result == DialogResult.Positive)
						{
							InspectionEditLogic.MergeAndUseExistingInspection(inspectionsWithSameRoNumber[0]);
							// After merging, the data is reloaded, OldRoNumber is cleared and
							// saved, then the screen is redrawn.
							await UpdateData();

							_Inspection.OldRoNumber = null;
							InspectionLogic.Save(_Inspection);
							View.RefreshScreen();
						}
						else
						{
							RoNumberFieldModel.IsEditing = true;
						}
					},
					CmMessages.NewRepair.UserTypesRONumberMatchingExistingRONumber.Option1,
					CmMessages.NewRepair.UserTypesRONumberMatchingExistingRONumber.Option2
				);
			}
		}

		protected LoadingData LoadData()
		{
			// Vehicle info comes from the stored id. Without one, it defaults to the user's
			// default make if the vehicle information field is enabled, and is left null
			// otherwise.
			return DbContext.RunDbOperation(() =>
			{
				var data = new LoadingData
				{
					Inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited()
				};

				if (data.Inspection.VehicleInfoId.HasValue)
				{
					data.VehicleInfo = VehicleInfoLogic.GetById(data.Inspection.VehicleInfoId.Value);
				}
				else if (UserSettingsLogic.Instance.EnableVehicleInformationField)
				{
					data.VehicleInfo = new VehicleInfo
					{
						Make = UserSettingsLogic.Instance.DefaultMake,
						IsMakeDefault = true
					};
				}

				return data;
			});
		}

		#region RO Callbacks
		protected override void RoNumberFieldModel_EditFinished(object sender, EventArgs e)
		{
			base.RoNumberFieldModel_EditFinished(sender, e);

			// Acts only when the edited value differs from the stored RO number.
			if (_Inspection.RoNumber != RoNumberFieldModel.Value)
			{
				// The previous RO is kept in OldRoNumber only once, and only for a non-pending
				// inspection whose upload has started or whose UploadDtm is more than a year past
				// DateTime.MinValue, so a default timestamp does not count.
				if (_Inspection.OldRoNumber == null
					&& _Inspection.Status != InspectionStatus.Pending
					&& (_Inspection.IsUploadStartComplete || _Inspection.UploadDtm > DateTime.MinValue.AddYears(1)))
				{
					_Inspection.OldRoNumber = _Inspection.RoNumber;
				}

				_Inspection.RoNumber = RoNumberFieldModel.Value;
				InspectionLogic.Save(_Inspection);

				SearchForExistingInspectionWithSameRoNumber();
			}
		}
		#endregion

		protected override async void OnPlatesChanged()
		{
			base.OnPlatesChanged();
			await LoadDataFromAppointmentIfExistByPlate(_Inspection.Plates);
		}

		protected override async void OnVinChanged()
		{
			base.OnVinChanged();
			// A non-empty ScannedVin marks the VIN as scanned, and that is passed on to the
			// appointment load.
			bool isScannedVin = !string.IsNullOrEmpty(ScannedVin);

			await LoadDataFromAppointmentIfExistByVin(Vin, isScannedVin);
		}

		private async Task LoadDataFromAppointmentIfExistByPlate(string plate)
		{
			// Skips an empty plate or a lookup already running.
			if (string.IsNullOrEmpty(plate) || _isLoadingAppointmentsDetail)
				return;

			_isLoadingAppointmentsDetail = true;
			IsLoading = true;
			var appointmentDetailed = await _AppointmentQueryService.GetAppointmentsDetailTodayByPlate(plate);

			// With no appointment today, the flags are reset and a customer vehicle search by
			// plate runs in the background, without being awaited.
			if(appointmentDetailed == null)
			{
				IsLoading = false;
				_isLoadingAppointmentsDetail = false;

				RunOnBackgroundThread(async() =>
				{
					await CustomerVehicleSearchViewModel.SearchByPlate(plate);
				});

				return;
			}

			await LoadDataFromAppointmentDetailed(appointmentDetailed);
		}

		private async Task LoadDataFromAppointmentIfExistByVin(string vin, bool isScannedVin)
		{
			// Same flow as the plate lookup, keyed by VIN; the scanned flag is passed only when an
			// appointment is found.
			if (string.IsNullOrEmpty(vin) || _isLoadingAppointmentsDetail)
				return;

			_isLoadingAppointmentsDetail = true;
			IsLoading = true;
			var appointmentDetailed = await _AppointmentQueryService.GetAppointmentsDetailTodayByVin(vin);

			if (appointmentDetailed == null)
			{
				IsLoading = false;
				_isLoadingAppointmentsDetail = false;

				RunOnBackgroundThread(async () =>
				{
					await CustomerVehicleSearchViewModel.SearchByVin(vin);
				});

				return;
			}

			await LoadDataFromAppointmentDetailed(appointmentDetailed, isScannedVin);
		}

		private async Task LoadDataFromAppointmentDetailed(AppointmentDetailed appointmentDetailed, bool isScannedVin = false)
		{
			try
			{
				// The appointment details are set and applied before the inspection is rebuilt
				// from them.
				AppointmentDetails = appointmentDetailed;

				await SetLoadedDataAppintment();

				var oldAudioCount = AudioCount;

				var inspection = InspectionLogic.LoadFromAppointment(AppointmentDetails, isScannedVin);

				VehicleInfo vehicleInfo = null;
				if(inspection.VehicleInfoId != null)
				{
					vehicleInfo = VehicleInfoLogic.GetById(inspection.VehicleInfoId.Value);
				}

				SetLoadDataImplement(inspection, vehicleInfo);

				// Unlike SetLoadedData, this assigns IsDirty in both directions: an unchanged
				// audio count resets it to false.
				IsDirty = oldAudioCount != AudioCount;
			}
			finally
			{
				// Runs even when loading throws, so the busy state and the lookup guard are always
				// cleared.
				IsLoading = false;
				_isLoadingAppointmentsDetail = false;
			}
		}

		/// <summary>
		/// Holds the inspection and vehicle info that LoadData reads, for SetLoadedData to apply.
		/// </summary>
		protected class LoadingData
		{
			public Inspection Inspection { get; internal set; }
			public VehicleInfo VehicleInfo { get; internal set; }
		}
	}
}
