/*
 * Stored media row of one inspection item, indexed by that item's id.
 */
using SQLite;

namespace OrmTest
{
	public class MediaFile : MediaFileBase
	{
		[Indexed]
		public int InspectionItemId { get; set; }
		public MediaFileType Type { get; set; }
		public double DurationSeconds { get; set; }
		public string ExternalUrl { get; set; }
	}
}
