namespace OrmTest
{
	/// <summary>
	/// The arrows and circles drawn on a photo, kept in the order they were added.
	/// </summary>
	public static class PhotoOverlayLogic
	{
		public static IList<PhotoOverlay> GetForMediFile(int mediaFileId)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.Table<PhotoOverlay>().Where(x => x.MediaFileId == mediaFileId).OrderBy(x => x.Id).ToList();
			}
		}

		/// <summary>
		/// Replaces the photo's overlays by the given list.
		/// </summary>
		public static void Save(int mediaFileId, List<PhotoOverlay> photoOverlays)
		{
			DbContext.RunDbOperation(() =>
			{
				DbContext.DB.Table<PhotoOverlay>().Delete(x => x.MediaFileId == mediaFileId);
				foreach (PhotoOverlay photoOverlay in photoOverlays)
				{
					photoOverlay.Id = 0;
					photoOverlay.MediaFileId = mediaFileId;
					DbContext.DB.Insert(photoOverlay);
				}
			});
		}
	}
}
