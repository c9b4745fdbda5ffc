/*
 * A stored checklist template, matched to the server by ServerTemplateId; InspectionSystem rows
 * refer to it.
 */
using SQLite;

namespace OrmTest
{
	public class InspectionFormTemplate : SqliteEntityBase
	{
		public string InspectionFormTemplateName { get; set; }
		public string EnterpriseName { get; set; }
		public int ServerTemplateId { get; set; }
		public bool IsManufacturerApprovedTemplate { get; set; }
		public bool IsFake { get; set; }
		/// <summary>
		/// Not a column: filled in when the template list is built.
		/// </summary>
		[Ignore]
		public ManufacturerApprovedTemplateDetails ManufacturerApprovedTemplateDetails { get; set; }
	}
}
