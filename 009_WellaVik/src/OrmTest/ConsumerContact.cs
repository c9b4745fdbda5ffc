using SQLite;

namespace OrmTest
{
	public class ConsumerContact : SqliteEntityBase
	{
		[Indexed]
		public int InspectionId { get; set; }
		public int OrderIndex { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
	}
}
