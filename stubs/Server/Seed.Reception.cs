// Stand-in for the app's back-ends: seed members of the reception area (vehicle makes and models).
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.Stubs.Server;

public partial class Seed
{
	public List<VehicleMake> VehicleMakes { get; set; } = new();
}
