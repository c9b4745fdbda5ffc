// Stand-in for the app's back-ends: answers of the reception area (makes catalogue, VIN decoding).
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.DataContract.Api.Mobile;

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
}
