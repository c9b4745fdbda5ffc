/*
 * Turns a stored reception into a repair-order request for the DMS web service. Both handlers load
 * the inspection, build the request from its customer, vehicle and notes in CreateRequest, and
 * pass it to CreateOrder, which calls the service synchronously. A missing inspection, a thrown
 * call, a non-success code or an empty order number ends in the failure event. Only on success is
 * the order number written to the inspection and the created event published.
 */
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Appointments;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Appointments;
using WellaVik.Business.Logic;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.Infrastructure.Messaging;
using WellaVik.WebApi.PublicInterfaces.Orders;
using WellaVik.WebApi.PublicInterfaces.Orders.Dto;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Appointments
{
	/// <summary>
	/// Creates the repair order in the DMS from a reception (an appointment's draft or the walk-in
	/// inspection): on success the inspection takes the order number and RepairOrderCreatedEvent is
	/// published, else CreateOrderInDmsFailedEvent.
	/// </summary>
	public class CreateOrderCommandHandler : IHandleMessage<CreateOrderFromAppointmentCommand>, IHandleMessage<CreateOrderInDms>
	{
		private readonly IMessageBus _bus;
		private readonly ICreateOrderWebService _createOrderWebService;

		public CreateOrderCommandHandler(IMessageBus bus, ICreateOrderWebService createOrderWebService)
		{
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_createOrderWebService = createOrderWebService ?? throw new ArgumentNullException(nameof(createOrderWebService));
		}

		/// <summary>
		/// The ticked appointment reasons go after the inspection's notes.
		/// </summary>
		public void Handle(CreateOrderFromAppointmentCommand cmd)
		{
			// Without a draft reception no request is sent, and the failure event carries the
			// appointment id and a message.
			var inspection = InspectionLogic.GetDraftAppointmentInspection(cmd.AppointmentId);
			if (inspection == null)
			{
				_bus.Publish(new CreateOrderInDmsFailedEvent(cmd.AppointmentId) { Message = "No reception for appointment " + cmd.AppointmentId });
				return;
			}

			var request = CreateRequest(inspection);
			request.AppointmentNumber = cmd.AppointmentNumber;
			// The appointment number and reasons come from the command, not the stored inspection,
			// and a null reason list adds nothing; stored notes [A, B] with reasons [R] give [A,
			// B, R].
			request.AdditionalNoteList.AddRange(cmd.AppointmentReasons ?? new List<string>());
			CreateOrder(request, inspection, cmd.AppointmentId);
		}

		public void Handle(CreateOrderInDms cmd)
		{
			var inspection = InspectionLogic.GetById(cmd.InspectionId);
			if (inspection == null)
			{
				// There is no appointment id to report here, so the event gets null and carries
				// the inspection id instead.
				_bus.Publish(new CreateOrderInDmsFailedEvent(null) { InspectionId = cmd.InspectionId, Message = "No inspection " + cmd.InspectionId });
				return;
			}

			// The appointment id for the events is read from the inspection's CmosAppointmentId,
			// so they carry whatever value it holds.
			CreateOrder(CreateRequest(inspection), inspection, inspection.CmosAppointmentId);
		}

		private void CreateOrder(CreateOrderRequest request, Inspection inspection, string appointmentId)
		{
			CreateOrderResult result = null;
			string message = null;
			try
			{
				// Blocks the calling thread until the async call completes; an exception is logged
				// and its message is kept for the failure event instead of propagating.
				result = _createOrderWebService.CreateOrder(request).GetAwaiter().GetResult();
				message = result?.Message;
			}
			catch (Exception ex)
			{
				LogHelper.WarnException(ex);
				message = ex.Message;
			}

			// Any of three cases fails the order: no result (also after an exception), an error
			// code other than Success, or a null or empty order number even with Success.
			if (result == null || result.ErrorCode != MobileApiErrorCode.Success || string.IsNullOrEmpty(result.OrderNumber))
			{
				// The message is the server's or the exception's text, falling back to the error
				// code's name; the error code is passed too and is null when there was no result.
				_bus.Publish(new CreateOrderInDmsFailedEvent(appointmentId, result?.ErrorCode) { InspectionId = inspection.Id, Message = message ?? result?.ErrorCode.ToString() });
				return;
			}

			// An appointment's draft becomes a job once its order exists.
			inspection = InspectionLogic.GetById(inspection.Id);
			// The order number and status are written onto the row reloaded just above, not onto
			// the instance read before the web call.
			inspection.RoNumber = result.OrderNumber;
			// Only Pending moves to New; any other status is left as it is, and the inspection
			// just gains the order number.
			if (inspection.Status == InspectionStatus.Pending)
			{
				inspection.Status = InspectionStatus.New;
			}
			InspectionLogic.Save(inspection);

			// Published after the save, so handlers of the event find the order number already
			// stored.
			_bus.Publish(new RepairOrderCreatedEvent(result.OrderNumber, inspection.Id, appointmentId));
		}

		private static CreateOrderRequest CreateRequest(Inspection inspection)
		{
			var customer = InspectionConsumerInfoLogic.GetForInspection(inspection.Id);
			// An inspection with no vehicle id looks up id 0; if the lookup gives null, the
			// null-conditional reads leave brand, model and year null.
			var vehicle = VehicleInfoLogic.GetById(inspection.VehicleInfoId ?? 0);
			List<string> notes;
			// The note query runs under the shared database lock; the first ToList runs the SQL,
			// so the Select maps the texts in memory, and the list is complete before the lock is
			// released.
			lock (DbContext.Locker)
			{
				notes = DbContext.DB.Table<AdditionalNote>().Where(x => x.InspectionId == inspection.Id).OrderBy(x => x.Id).ToList().Select(x => x.Text).ToList();
			}

			// Tower goes to the Cone field and DeliveryDate to OrderDate; Phone maps to
			// MobilePhone and Landline to MainPhone.
			return new CreateOrderRequest
			{
				FirstName = customer?.FirstName,
				LastName = customer?.LastName,
				MobilePhone = customer?.Phone,
				MainPhone = customer?.Landline,
				Email = customer?.Email,
				Plates = inspection.Plates,
				Brand = vehicle?.Make,
				Model = vehicle?.Model,
				Year = vehicle?.Year,
				Cone = inspection.Tower,
				Vin = inspection.Vin,
				Mileage = inspection.Mileage,
				OrderTypeKey = inspection.OrderTypeKey,
				OrderDate = inspection.DeliveryDate,
				AdditionalNoteList = notes
			};
		}
	}
}
