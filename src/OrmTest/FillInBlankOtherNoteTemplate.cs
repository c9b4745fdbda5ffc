/*
 * A note template with the comment-template fields, carrying a Type and OrderIndex instead of an
 * inspection type id.
 */
namespace OrmTest
{
	public class FillInBlankOtherNoteTemplate : SqliteEntityBase, IFillInBlankCommentTemplate
	{
		public bool IsFillInBlank { get; set; }
		public string Text { get; set; }
		public int? ServerTemplateId { get; set; }
		public FillInBlankOtherNoteTemplateType Type { get; set; }
		public int OrderIndex { get; set; }
	}
}
