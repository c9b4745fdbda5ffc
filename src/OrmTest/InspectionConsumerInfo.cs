/*
 * The customer's name and contact details for an inspection, found by the indexed InspectionId.
 */
using SQLite;

namespace OrmTest
{
	public class InspectionConsumerInfo : SqliteEntityBase
	{
		[Indexed]
		public int InspectionId { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
		public string Landline { get; set; }
	}
}
