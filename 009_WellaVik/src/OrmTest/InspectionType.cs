namespace OrmTest
{
	public class InspectionType : SqliteEntityBase
	{
		public string Name { get; set; }
		/// <summary>
		/// Stored as text (the enum is StoreAsText): the given SQL compares it to the member name.
		/// </summary>
		public InspectionTypeKind Kind { get; set; }
	}
}
