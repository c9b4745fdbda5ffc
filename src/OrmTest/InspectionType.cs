namespace OrmTest
{
	public class InspectionType : SqliteEntityBase
	{
		public string Name { get; set; }
		/// <summary>
		/// Stored as text (the enum is StoreAsText): the given SQL compares it to the member name.
		/// </summary>
		public InspectionTypeKind Kind { get; set; }
		/// <summary>
		/// Id of the type on the server; null for a type made on this device.
		/// </summary>
		public int? ServerId { get; set; }
		/// <summary>
		/// Offered only inside the form templates that list it.
		/// </summary>
		public bool ShowOnlyInTemplate { get; set; }
	}
}
