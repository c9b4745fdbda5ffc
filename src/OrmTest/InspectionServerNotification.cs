/*
 * A server notification's title and description, stored against an inspection by InspectionId.
 */
using SQLite;

namespace OrmTest
{
	public class InspectionServerNotification : SqliteEntityBase
	{
		[Indexed]
		public int InspectionId { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}
}
