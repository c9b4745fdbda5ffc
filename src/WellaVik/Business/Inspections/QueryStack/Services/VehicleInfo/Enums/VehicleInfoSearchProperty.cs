namespace WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums
{
	/// <summary>
	/// The vehicle or customer property a search matches. Plate/Plates and Mobile/PhoneNumber are two
	/// names of one property each.
	/// </summary>
	public enum VehicleInfoSearchProperty
	{
		Vin = 0,
		Plates = 1,
		Plate = Plates,
		PhoneNumber = 2,
		Mobile = PhoneNumber
	}
}
