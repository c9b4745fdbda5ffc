using SQLite;

namespace OrmTest
{
	public class ManufacturerApprovedTemplateDetails : SqliteEntityBase
	{
		public string ForKba { get; set; }
		public string ForVin { get; set; }
		public int? InspectionFormTemplateId { get; set; }
		[Ignore]
		public ManufacturerApprovedTemplateNameDetails NameDetails { get; set; }
	}
}
