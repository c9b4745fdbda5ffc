/*
 * A stored extra contact of an inspection, found through the indexed InspectionId, as
 * ContactsLogic's count does.
 */
using SQLite;

namespace OrmTest
{
	public class ConsumerContact : SqliteEntityBase, WellaVik.Common.Interfaces.ISelectable
	{
		[Indexed]
		public int InspectionId { get; set; }
		public int OrderIndex { get; set; }
		public string Email { get; set; }
		public string Phone { get; set; }
		/// <summary>
		/// Receives the upload report.
		/// </summary>
		public bool IsSelected { get; set; }
	}
}
