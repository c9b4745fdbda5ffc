/*
 * An inspection's additional note, found by its indexed InspectionId.
 */
using SQLite;

namespace OrmTest
{
	public class AdditionalNote : CommentBase
	{
		[Indexed]
		public int InspectionId { get; set; }
	}
}
