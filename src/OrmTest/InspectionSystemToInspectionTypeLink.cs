using SQLite;

namespace OrmTest
{
	public class InspectionSystemToInspectionTypeLink : SqliteEntityBase
	{
		[Indexed]
		public int InspectionSystemId { get; set; }
		[Indexed]
		public int InspectionTypeId { get; set; }
		public int OrderIndex { get; set; }
		/// <summary>
		/// The template's details text for the type in this system.
		/// </summary>
		public string Details { get; set; }
	}
}
