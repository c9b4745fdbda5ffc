using SQLite;

namespace OrmTest
{
	public class InspectionSystemToInspectionTypeLink : SqliteEntityBase
	{
		[Indexed]
		public int InspectionSystemId { get; set; }
		[Indexed]
		public int InspectionTypeId { get; set; }
	}
}
