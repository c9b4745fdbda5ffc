/*
 * One catalogue make name; models link to it by its Id.
 */
namespace OrmTest
{
	public class VehicleMake : SqliteEntityBase
	{
		public string VehicleMakeName { get; set; }
	}
}
