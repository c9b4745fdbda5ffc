/*
 * Stored vehicle details: VIN, make, model, a nullable year, plates and free-text specs, plus
 * flags for a scanned VIN and a default make.
 */
namespace OrmTest
{
	public class VehicleInfo : SqliteEntityBase
	{
		public string Vin { get; set; }
		public string Make { get; set; }
		public string Model { get; set; }
		public int? Year { get; set; }
		public string Plates { get; set; }
		public string AntiBrakeSystem { get; set; }
		public string BodyStyle { get; set; }
		public string DriveLine { get; set; }
		public string EngineType { get; set; }
		public string ManufacturedIn { get; set; }
		public string OtherNotes { get; set; }
		public string SteeringType { get; set; }
		public string Transmission { get; set; }
		public string TrimLevel { get; set; }
		public bool FromScannedVin { get; set; }
		public bool IsMakeDefault { get; set; }
	}
}
