/*
 * Keeps the checklist items of an inspection in SQLite through one shared repository. Create saves
 * a Pending item for the signed-in user and then tells GoProLogic, Delete clears the item's
 * dependent rows before the item, and the short-info query builds the checklist rows with flags
 * for media and jobs.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Ioc;

namespace OrmTest
{
	public static class InspectionItemLogic
	{
		static SqliteRepository<InspectionItem> _InspectionItemRepository = new SqliteRepository<InspectionItem>();

		public static InspectionItem GetById(int id)
		{
			return _InspectionItemRepository.GetById(id);
		}

		public static void Save(InspectionItem item)
		{
			_InspectionItemRepository.Save(item);
		}

		public static void SetPriority(InspectionItem item, InspectionItemPriority priority)
		{
			item.Priority = priority;
			Save(item);
		}

		/// <summary>
		/// Deletes the item with its comments, media rows, jobs and parts info.
		/// </summary>
		public static void Delete(InspectionItem item)
		{
			// The dependent rows in the four tables are deleted before the item, all inside one
			// RunDbOperation.
			DbContext.RunDbOperation(() =>
			{
				foreach (var table in new[] { nameof(InspectionItemComment), nameof(MediaFile), nameof(InspectionItemJob), nameof(InspectionItemPartsInfo) })
				{
					DbContext.DB.Execute($"DELETE FROM {table} WHERE InspectionItemId = ?", item.Id);
				}
				_InspectionItemRepository.Delete(item);
			});
		}

		/// <summary>
		/// The rows of the inspection's checklist, in the order they were added.
		/// </summary>
		public static IList<ShortInspectionItemInfo> GetShortInspectionItemInfoList(int inspectionId)
		{
			// The three parameters are the Audio type twice and then the inspection id, so
			// HasAttachments counts only non-audio media and HasAudio only audio. The INNER JOIN
			// leaves out any item whose type row is missing.
			const string query = @"
SELECT
	i.Id AS InspectionItemId,
	t.Name AS TypeName,
	i.Priority,
	i.Status,
	i.CreatedServerUserId,
	EXISTS(SELECT 1 FROM MediaFile m WHERE m.InspectionItemId = i.Id AND m.Type != ?) AS HasAttachments,
	EXISTS(SELECT 1 FROM MediaFile m WHERE m.InspectionItemId = i.Id AND m.Type = ?) AS HasAudio,
	EXISTS(SELECT 1 FROM InspectionItemJob j WHERE j.InspectionItemId = i.Id) AS HasJobs
FROM
	InspectionItem i
	INNER JOIN InspectionType t ON t.Id = i.InspectionTypeId
WHERE
	i.InspectionId = ?
ORDER BY
	i.Id";

			lock (DbContext.Locker)
			{
				return DbContext.DB.Query<ShortInspectionItemInfo>(query, (int)MediaFileType.Audio, (int)MediaFileType.Audio, inspectionId);
			}
		}

		/// <summary>
		/// A new item of the type, Pending until it is sent, created by the signed-in user; GoProLogic is told.
		/// </summary>
		public static InspectionItem Create(int inspectionId, int inspectionTypeId, InspectionItemPriority priority)
		{
			// CreatedServerUserId becomes 0 when no user is signed in.
			var item = new InspectionItem
			{
				InspectionId = inspectionId,
				InspectionTypeId = inspectionTypeId,
				Priority = priority,
				Status = InspectionItemStatus.Pending,
				CreatedServerUserId = UserLogic.CurrentUser?.ServerUserId ?? 0
			};
			Save(item);
			// GoProLogic is told only after Save, so the item already has its generated Id.
			IocHelper.Get<GoProLogic>().OnItemAdded();
			return item;
		}
	}
}
