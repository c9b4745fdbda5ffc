/*
 * Holds a name and its description as two plain text properties.
 */
namespace OrmTest
{
	public class ManufacturerApprovedTemplateNameDetails
	{
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
