/*
 * Flat summary of one inspection item: type name, priority, status, creator, and whether
 * attachments, audio or jobs exist.
 */
namespace OrmTest
{
	public class ShortInspectionItemInfo
	{
		public int InspectionItemId { get; set; }
		public string TypeName { get; set; }
		public InspectionItemPriority Priority { get; set; }
		public InspectionItemStatus Status { get; set; }
		public int CreatedServerUserId { get; set; }
		public bool HasAttachments { get; set; }
		public bool HasAudio { get; set; }
		public bool HasJobs { get; set; }
	}
}
