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

		/// <summary>
		/// Made at the first upload and kept: the server answers the same RepairId for the same key,
		/// so a resumed upload goes on with the item it started.
		/// </summary>
		public Guid RepairKey { get; set; }
		public InspectionSubnodeStatus UploadStatus { get; set; }
	}
}
