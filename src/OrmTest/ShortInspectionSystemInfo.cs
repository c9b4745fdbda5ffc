using System;

namespace OrmTest
{
	public class ShortInspectionSystemInfo
	{
		/// <summary>
		/// Filled by the SQL of InspectionSystemLogic: the names match its column aliases.
		/// </summary>
		public int InspectionSystemId { get; set; }
		public Guid ServerSystemId { get; set; }
		public string Name { get; set; }
		public int SelectedItemsCount { get; set; }
		public ShortInspectionSystemInfoType Type { get; set; }
	}
}
