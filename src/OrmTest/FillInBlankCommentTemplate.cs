/*
 * A comment template stored per inspection type, read and replaced by its indexed
 * InspectionTypeId.
 */
using SQLite;

namespace OrmTest
{
	public class FillInBlankCommentTemplate : SqliteEntityBase, IFillInBlankCommentTemplate
	{
		[Indexed]
		public int InspectionTypeId { get; set; }
		public bool IsFillInBlank { get; set; }
		public string Text { get; set; }
		public int? ServerTemplateId { get; set; }
	}
}
