namespace OrmTest
{
	public static class AdditionalNotesLogic
	{
		/// <summary>
		/// The inspection's notes in the order they were added; isReadonly (a past inspection shown)
		/// leaves out notes with no text.
		/// </summary>
		public static IList<AdditionalNote> GetForInspection(Inspection inspection, bool isReadonly)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<AdditionalNote>().Where(x => x.InspectionId == inspection.Id).OrderBy(x => x.Id).ToList()
					.Where(x => !isReadonly || !string.IsNullOrEmpty(x.Text)).ToList();
			}
		}

		public static void BulkUpdate(int inspectionId, IList<CommentBase> notesToAdd, IList<AdditionalNote> notesToRemove)
		{
			DbContext.RunDbOperation(() =>
			{
				foreach (var note in notesToRemove)
					DbContext.Delete<AdditionalNote>(note.Id);
				foreach (var note in notesToAdd)
					DbContext.Insert(new AdditionalNote { InspectionId = inspectionId, Text = note.Text, ServerTemplateId = note.ServerTemplateId, ParameterValue = note.ParameterValue });
			});
		}
	}
}
