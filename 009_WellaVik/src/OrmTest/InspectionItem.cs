using SQLite;

namespace OrmTest
{
	public class InspectionItem : SqliteEntityBase
	{
		[Indexed]
		public int InspectionId { get; set; }
		[Indexed]
		public int InspectionTypeId { get; set; }
		public InspectionItemPriority Priority { get; set; }
		public InspectionItemStatus Status { get; set; }
		public int CreatedServerUserId { get; set; }
	}
}
