/*
 * Comment fields shared by stored comments; InspectionItemComment adds its item's id.
 */
namespace OrmTest
{
	public class CommentBase : SqliteEntityBase
	{
		public string Text { get; set; }
		public int? ServerTemplateId { get; set; }
		public string ParameterValue { get; set; }
	}
}
