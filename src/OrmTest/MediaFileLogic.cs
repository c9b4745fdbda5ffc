using System.IO;
using WellaVik.Business;

namespace OrmTest
{
	/// <summary>
	/// Media files of inspection items (photos, videos, audio notes). A row and its file on disk go
	/// together: deleting the row deletes the file.
	/// </summary>
	public static class MediaFileLogic
	{
		static SqliteRepository<MediaFile> _MediaFileRepository = new SqliteRepository<MediaFile>();

		/// <summary>
		/// Null when no row has the id.
		/// </summary>
		public static MediaFile GetById(int id)
		{
			return _MediaFileRepository.GetById(id);
		}

		/// <summary>
		/// Stores a new file of the item; a file ready for upload is sent with the inspection, else it
		/// stays local.
		/// </summary>
		public static MediaFile Create(InspectionItem inspectionItem, MediaFileType type, string filePath, bool readyForUpload)
		{
			var mediaFile = new MediaFile
			{
				InspectionItemId = inspectionItem.Id,
				Type = type,
				Status = readyForUpload ? MediaFileStatus.ReadyForUpload : MediaFileStatus.Local
			};
			MediaFileHelpers.SetFilePath(mediaFile, filePath);
			Save(mediaFile);
			return mediaFile;
		}

		public static void Save(MediaFile mediaFile)
		{
			_MediaFileRepository.Save(mediaFile);
		}

		/// <summary>
		/// Deletes the file with its photo overlays.
		/// </summary>
		public static void Delete(MediaFile mediaFile)
		{
			DbContext.RunDbOperation(() =>
			{
				PhotoOverlayLogic.Save(mediaFile.Id, new List<PhotoOverlay>());
				DeleteMediFileImplement(mediaFile);
			});
		}

		/// <summary>
		/// Deletes the row of any media kind (signatures too) and its file on disk.
		/// </summary>
		public static void DeleteMediFileImplement(MediaFileBase mediaFile)
		{
			string fullPath = MediaFileHelpers.GetFullFilePath(mediaFile);
			lock (DbContext.Locker)
			{
				DbContext.DB.Delete(mediaFile);
			}
			if (!string.IsNullOrEmpty(fullPath) && File.Exists(fullPath))
				File.Delete(fullPath);
		}
	}
}
