/*
 * Reads an inspection type's comment templates in Id order and replaces that type's whole set in
 * one transaction.
 */
namespace OrmTest
{
	public static class FillInBlankCommentTemplateLogic
	{
		public static IList<FillInBlankCommentTemplate> GetByInspectionItemTypeId(int inspectionTypeId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<FillInBlankCommentTemplate>().Where(x => x.InspectionTypeId == inspectionTypeId).OrderBy(x => x.Id).ToList();
			}
		}

		/// <summary>
		/// Replaces the comment templates of the type.
		/// </summary>
		public static void SetForInspectionItemType(int inspectionTypeId, IEnumerable<FillInBlankCommentTemplate> templates)
		{
			// Delete and inserts run in one RunDbOperation, so if an insert throws, the delete is
			// rolled back and the old templates stay.
			DbContext.RunDbOperation(() =>
			{
				DbContext.DB.Execute("DELETE FROM FillInBlankCommentTemplate WHERE InspectionTypeId = ?", inspectionTypeId);
				foreach (var template in templates)
				{
					// Each template is tied to the given type, whatever InspectionTypeId it
					// arrived with.
					template.InspectionTypeId = inspectionTypeId;
					DbContext.Insert(template);
				}
			});
		}
	}
}
