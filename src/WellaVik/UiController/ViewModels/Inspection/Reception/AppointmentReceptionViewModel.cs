/*
 * Reception screen opened from an appointment that turns the appointment into an order. The first
 * UpdateData fetches appointment details off the calling thread, then creates and loads a draft
 * inspection. Later calls reuse the existing draft, and IsLoaded tells the shared loader which
 * case applies. VIN and plate changes start a customer or vehicle search in the background. Apply
 * validates the form and sends a CreateOrderFromAppointmentCommand on the message bus.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Appointments;
using WellaVik.Business.Inspections.QueryStack;
using WellaVik.Business.Inspections.QueryStack.Services;
using WellaVik.Business.Inspections.QueryStack.Services.Appointments;
using WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;
using WellaVik.Business.Logic;
using WellaVik.Common.Other;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Models;
using WellaVik.UiController.Models.Inspection;
using RepairLibrary.DataContract.API.Mobile.New;
using System.Runtime.Serialization;
using WellaVik.UiController.ViewModels.Base;
using System.Threading.Tasks;
using System.Linq;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Inspection.Reception
{
	public class AppointmentReceptionViewModel : ReceptionViewModelBase
	{
		private readonly ConstructorArg _Arg;
		private readonly IDateTimeProvider _dateTimeProvider;

		public AppointmentReceptionViewModel(
			IAppointmentsQueryService appointmentQueryService,
			IOrderTypeService orderTypeService,
			IMessageBus bus,
			IDeliveryTimeService deliveryTimeService,
			ConstructorArg arg
			) : base(bus, appointmentQueryService, deliveryTimeService, orderTypeService)
		{
			_Arg = arg;
		}

		public override string AppointmentId => _Arg.AppointmentId;

		public string AppointmentNumber => _Arg.AppointmentNumber;

		public override bool ShowVehicleInfo => true;

		internal bool IsLoaded { get; set; }

		public override bool ShowDeliverySignature => false;

		public override bool IsAppointmentReception => true;

		public override bool ShowKba => false;

		/// <summary>
		/// Delivery time can be edited only after a delivery date has been selected.
		/// </summary>
		public override bool CanEditDeliveryTime => SelectedDeliveryDate != null;

		protected override async Task UpdateData()
		{
			// Nothing loads without an appointment id or when the app state does not allow
			// appointments to be seen.
			if (string.IsNullOrEmpty(AppointmentId) || !AppStateLogic.Instance.AllowSeeAppointments)
			{
				return;
			}

			OrmTest.Inspection inspection;

			if (!IsLoaded)
			{
				// Task.Run makes the details query run on a thread-pool thread while this method
				// awaits it.
				AppointmentDetails = (await Task.Run(
						() =>
						    _AppointmentQueryService.GetAppointmentsDetails(
								new GetAppointmentDetailsInfo
								{
									Id = AppointmentId
								})
						)).Appointment;

				await SetLoadedDataAppintment();

				inspection = InspectionLogic.CreateDraftAppointmentInspection(AppointmentId, AppointmentDetails);
			}
			else
			{
				inspection = InspectionLogic.GetDraftAppointmentInspection(AppointmentId);
			}

			// AudioCount is compared before and after loading. A difference, for example 2 before
			// and 3 after, marks the screen dirty; otherwise IsDirty is reset to false.
			var initialAudioCount = AudioCount;

			OrmTest.VehicleInfo vehicleInfo = null;
			if (inspection.VehicleInfoId.HasValue)
			{
				vehicleInfo = VehicleInfoLogic.GetById(inspection.VehicleInfoId.Value);
			}
			
			SetLoadDataImplement(inspection, vehicleInfo, IsLoaded);

			IsDirty = initialAudioCount != AudioCount;
			// Set after the load so that the next UpdateData takes the
			// GetDraftAppointmentInspection branch.
			IsLoaded = true;
		}

		protected override void OnVinChanged()
		{
			base.OnVinChanged();

			RunOnBackgroundThread(async () =>
			{
				await CustomerVehicleSearchViewModel.SearchByVin(Vin);
			}, nameof(OnVinChanged));
		}

		protected override void OnPlatesChanged()
		{
			base.OnPlatesChanged();

			RunOnBackgroundThread(async () =>
			{
				await CustomerVehicleSearchViewModel.SearchByPlate(_Inspection.Plates);
			}, nameof(OnPlatesChanged));
		}

		public override void OnResult(object result)
		{
			if (result is InspectionOtherNotesViewModel.ViewModelResult r)
			{
				// The OR keeps an earlier dirty state when the notes screen reports no changes.
				IsDirty |= r.HasChanges;
				return;
			}

			base.OnResult(result);
		}

		public override void Apply()
		{
			if (!ValidateOrder())
			{
				return;
			}

			IsLoading = true;

			// RunOnBackgroundThread returns at once; the order's created or failed event clears
			// IsLoading on the UI thread.
			RunOnBackgroundThread(() => { CreateOrder(); }, nameof(Apply));
		}

		private void CreateOrder()
		{
			// Only the captions of the selected reasons go into the command.
			var command = new CreateOrderFromAppointmentCommand
			{
				AppointmentId = AppointmentId,
				AppointmentNumber = AppointmentNumber,
				AppointmentReasons = ReasonsList.Where(i => i.IsSelected).Select(i => i.Caption).ToList()
			};

			_bus.Run(command);
		}

		protected override void RoNumberFieldModel_EditFinished(object sender, System.EventArgs e)
		{
			base.RoNumberFieldModel_EditFinished(sender, e);

			// The inspection is saved only when the edited RO number differs from the stored one.
			if (_Inspection.RoNumber != RoNumberFieldModel.Value)
			{
				_Inspection.RoNumber = RoNumberFieldModel.Value;
				InspectionLogic.Save(_Inspection);
			}
		}

		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public string AppointmentId { get; set; }

			[DataMember]
			public string AppointmentNumber { get; set; }
		}
	}
}
