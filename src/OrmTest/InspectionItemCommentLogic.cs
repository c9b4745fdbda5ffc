/*
 * Reads an item's comments in Id order and applies an edit of them as deletions, then insertions,
 * in one transaction.
 */
namespace OrmTest
{
	public static class InspectionItemCommentLogic
	{
		public static IList<InspectionItemComment> GetByInspectionItemId(int inspectionItemId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<InspectionItemComment>().Where(x => x.InspectionItemId == inspectionItemId).OrderBy(x => x.Id).ToList();
			}
		}

		/// <summary>
		/// Adds the new comments to the item and deletes the removed ones, in one operation.
		/// </summary>
		public static void BulkUpdate(InspectionItem inspectionItem, IList<CommentBase> commentsToAdd, IList<InspectionItemComment> commentsToRemove)
		{
			// A failure partway rolls back every delete and insert here, leaving the item's
			// comments unchanged.
			DbContext.RunDbOperation(() =>
			{
				foreach (var comment in commentsToRemove)
					DbContext.Delete<InspectionItemComment>(comment.Id);
				// Added comments are copied into new rows for this item; the passed objects
				// themselves are not stored.
				foreach (var comment in commentsToAdd)
					DbContext.Insert(new InspectionItemComment { InspectionItemId = inspectionItem.Id, Text = comment.Text, ServerTemplateId = comment.ServerTemplateId, ParameterValue = comment.ParameterValue });
			});
		}
	}
}
