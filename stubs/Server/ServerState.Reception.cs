// Stand-in for the app's back-ends: answers of the reception area (makes catalogue, VIN decoding).
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.Mobile;
using WellaVik.DataContract.Api.Mobile.New;

namespace WellaVik.Stubs.Server;

public partial class ServerState
{
	public VehicleMakeListResult GetVehicleMakeList()
	{
		return new VehicleMakeListResult { VehicleMakeList = _seed.VehicleMakes };
	}

	/// <summary>The decoded vehicle; null (not found) for a VIN the seed does not know.</summary>
	public VinQueryResult DecodeVin(string vin)
	{
		var vehicle = _seed.Vehicles.FirstOrDefault(v => Same(v.Vin, vin));
		return vehicle == null ? null : new VinQueryResult { Vin = vehicle.Vin, Make = vehicle.Make, Model = vehicle.Model, Year = vehicle.Year };
	}

	/// <summary>The customer and vehicle of the latest order of the VIN (created ones included).</summary>
	public GetRepairOrderByVinResult GetRepairOrderByVin(GetRepairOrderByVinInfo info)
	{
		lock (_lock)
		{
			var o = _seed.Orders.LastOrDefault(x => Same(x.Vin, info?.Vin));
			return o == null
				? Fail<GetRepairOrderByVinResult>(MobileApiErrorCode.NotFound, "No order for this VIN")
				: new GetRepairOrderByVinResult
				{
					RepairOrder = new RepairOrderByVin
					{
						ConsumerFirstName = o.FirstName, ConsumerLastName = o.LastName, MobileNumber = o.MobilePhone, LandLine = o.MainPhone,
						Email = o.Email, Make = o.Brand, Model = o.Model, Year = o.Year, Vin = o.Vin, Plates = o.Plates
					}
				};
		}
	}
}
