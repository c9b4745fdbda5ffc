/*
 * Resolves a vehicle query to one RepairOrderByVin and publishes it with a VehicleInfo built from
 * it. The DMS web service is asked first, and only for VIN or plates searches. Any other property,
 * a failure or an empty answer counts as not found there and publishes the DMS not-found event.
 * Only a VIN search then falls back to CMOS, and a miss there publishes a second not-found event.
 */
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Common.Helpers;
using WellaVik.DataContract.Api.Mobile.New;
using WellaVik.DataContract.WebApi.VehicleInfo;
using WellaVik.DataContract.WebApi.VehicleInfo.Dto;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections
{
	/// <summary>
	/// Looks a vehicle up in the DMS by VIN or plates; when the DMS has nothing, a VIN is looked up in
	/// CMOS (the customer and vehicle of its latest repair order). Publishes the vehicle found or where
	/// it was not found.
	/// </summary>
	public class GetVehicleInfoCommandHandler : IHandleMessage<GetVehicleInfoCommand>
	{
		private readonly IMessageBus _bus;
		private readonly IVehicleInfoWebService _vehicleInfoWebService;

		public GetVehicleInfoCommandHandler(IMessageBus bus, IVehicleInfoWebService vehicleInfoWebService)
		{
			_bus = bus ?? throw new ArgumentNullException(nameof(bus));
			_vehicleInfoWebService = vehicleInfoWebService ?? throw new ArgumentNullException(nameof(vehicleInfoWebService));
		}

		public void Handle(GetVehicleInfoCommand cmd)
		{
			// A null, empty or whitespace query returns with no event at all.
			if (string.IsNullOrWhiteSpace(cmd.Query))
				return;

			var repairOrder = FindInDms(cmd);
			if (repairOrder == null)
			{
				// Published even when the CMOS fallback follows and succeeds, so a VIN found only
				// in CMOS yields both this event and the found event.
				_bus.Publish(new VehicleInfoNotFoundInDmsEvent(cmd.SearchProperty));
				// Plates and any other property stop here; a plates query missing from the DMS
				// ends with only the DMS not-found event.
				if (cmd.SearchProperty != VehicleInfoSearchProperty.Vin)
					return;

				repairOrder = FindInCmos(cmd.Query);
				if (repairOrder == null)
				{
					_bus.Publish(new VehicleInfoNotFoundInCmosEvent { SearchProperty = cmd.SearchProperty });
					return;
				}
			}

			// The make goes through VehicleMakeLogic.FixMakeName, the other vehicle fields are
			// copied unchanged, and the whole order, customer fields included, goes along as
			// RepairOrder.
			_bus.Publish(new VehicleInfoFoundEvent
			{
				SearchProperty = cmd.SearchProperty,
				RepairOrder = repairOrder,
				VehicleInfo = new VehicleInfo
				{
					Vin = repairOrder.Vin,
					Plates = repairOrder.Plates,
					Make = VehicleMakeLogic.FixMakeName(repairOrder.Make),
					Model = repairOrder.Model,
					Year = repairOrder.Year
				}
			});
		}

		/// <summary>
		/// Only VIN and plates can be asked of the DMS; a failed call counts as not found.
		/// </summary>
		private RepairOrderByVin FindInDms(GetVehicleInfoCommand cmd)
		{
			// For any property other than VIN or plates no web call is made.
			if (cmd.SearchProperty != VehicleInfoSearchProperty.Vin && cmd.SearchProperty != VehicleInfoSearchProperty.Plates)
				return null;

			try
			{
				// The query fills only the request field of the chosen property.
				var request = cmd.SearchProperty == VehicleInfoSearchProperty.Vin ? new VehicleInfoRequest { Vin = cmd.Query } : new VehicleInfoRequest { Plates = cmd.Query };
				var response = _vehicleInfoWebService.GetVehicleInfo(request).GetAwaiter().GetResult();
				// A null response, a non-success code or a null InfoDto gives null, the same as
				// not found.
				var dto = response?.ErrorCode == MobileApiErrorCode.Success ? response.InfoDto : null;
				// Copies the DMS answer into the same RepairOrderByVin shape that the CMOS lookup
				// returns, so Handle treats both sources alike.
				return dto == null ? null : new RepairOrderByVin
				{
					ConsumerFirstName = dto.FirstName,
					ConsumerLastName = dto.LastName,
					MobileNumber = dto.Mobile,
					LandLine = dto.Landline,
					Email = dto.Email,
					Make = dto.Make,
					Model = dto.Model,
					Year = dto.Year,
					Vin = dto.Vin,
					Plates = dto.Plates
				};
			}
			catch (Exception ex)
			{
				// Exceptions, including ones rethrown from the awaited task, are logged and turned
				// into not found, so a VIN search still falls back to CMOS.
				LogHelper.WarnException(ex);
				return null;
			}
		}

		private static RepairOrderByVin FindInCmos(string vin)
		{
			// Unlike the DMS lookup this call has no try/catch, so an exception from it leaves
			// Handle without publishing the CMOS not-found event.
			var result = new CM4LibraryMobileClient().GetRepairOrderByVin(new GetRepairOrderByVinInfo { Vin = vin });
			// Only a Success code counts; a null result or any other code is not found.
			return result?.ErrorCode == MobileApiErrorCode.Success ? result.RepairOrder : null;
		}
	}
}
