/*
 * A comment stored per inspection item, looked up by the indexed InspectionItemId.
 */
using SQLite;

namespace OrmTest
{
	public class InspectionItemComment : CommentBase
	{
		[Indexed]
		public int InspectionItemId { get; set; }
	}
}
