/*
 * One row of the type-list query: the type's own columns plus per-inspection counts and parts
 * data. The matching item is attached in code and is never a column.
 */
using SQLite;

namespace OrmTest
{
	public class InspectionTypeDetailed : InspectionType
	{
		[Ignore]
		public InspectionItem InspectionItem { get; set; }
		public int CommentsCount { get; set; }
		public int PhotosCount { get; set; }
		public int VideosCount { get; set; }
		public int PartsQuantity { get; set; }
		public int JobsCount { get; set; }
		public float? AudioDurationSeconds { get; set; }
		public bool HasPartsInfo { get; set; }
		public string Details { get; set; }
	}
}
