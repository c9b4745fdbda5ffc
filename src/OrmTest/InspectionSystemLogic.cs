/*
 * Builds the list of inspection systems shown for an inspection, and steps through a template's
 * systems in order. GetForInspection first picks a form template id from the inspection and the
 * current user settings. It then runs one grouped query for per-system selected item counts and
 * two scalar queries for items whose type is linked to no system of that template. The stored
 * "Other" system is dropped and replaced by a computed one, and optional Recently Used and Audio
 * Notes entries are inserted. Every direct query runs inside a lock on DbContext.Locker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Constants;

namespace OrmTest
{
	public static class InspectionSystemLogic
	{
		public static InspectionSystem GetById(int systemId)
		{
			return _InspectionSystemRepository.GetById(systemId);
		}

		/// <summary>
		/// Returns the system of the same form template with the smallest OrderIndex greater than
		/// the current one, or null when the current system is last; with OrderIndex values 1, 2
		/// and 5 and a current value of 2, it returns the system with 5.
		/// </summary>
		public static InspectionSystem GetNextSystem(InspectionSystem currentSystem)
		{
			lock (DbContext.Locker)
			{
				return DbContext.DB.
					Query<InspectionSystem>(
								$@"
SELECT 
	*
FROM 
	{nameof(InspectionSystem)}
WHERE
	{nameof(InspectionSystem.InspectionFormTemplateId)} = ?
	AND {nameof(InspectionSystem.OrderIndex)} > ?
ORDER BY 
	{nameof(InspectionSystem.OrderIndex)}
LIMIT 1
", currentSystem.InspectionFormTemplateId, currentSystem.OrderIndex).
					FirstOrDefault();
			}
		}

		public static IList<ShortInspectionSystemInfo> GetForInspection(int inspectionId)
		{
			Inspection editedInspection = InspectionLogic.GetById(inspectionId);

			int inspectionFormTemplateId = 0;
			// A manufacturer-approved template only counts when the id is set and the flag is on;
			// if its details are missing or carry no form template id, the user's selected
			// template is used instead.
			if (editedInspection.ManufacturerApprovedTemplateId.HasValue && 
			    editedInspection.IsManufacturerApprovedTemplateSelected)
			{
				ManufacturerApprovedTemplateDetails info = 
					ManufacturerApprovedTemplateLogic.GetById(editedInspection.ManufacturerApprovedTemplateId.Value);
				if (info != null && info.InspectionFormTemplateId.HasValue)
				{
					inspectionFormTemplateId = info.InspectionFormTemplateId.Value;
				}
				else
				{
					inspectionFormTemplateId = UserSettingsLogic.Instance.SelectedInspectionFormTemplateId;
				}
			}
			else
			{
				// Otherwise the inspection's earlier template is reused only when the user setting
				// allows it and the inspection has one.
				if (UserSettingsLogic.Instance.UsePreviousInspectionForm &&
				    editedInspection.SelectedInspectionFormTemplateId.HasValue)
				{
					inspectionFormTemplateId = editedInspection.SelectedInspectionFormTemplateId.Value;
				}
				else
				{
					inspectionFormTemplateId = UserSettingsLogic.Instance.SelectedInspectionFormTemplateId;
				}
			}

			// A template id of 0 means none could be resolved, so no query runs and an empty list
			// is returned.
			if (inspectionFormTemplateId == 0)
			{
				return new List<ShortInspectionSystemInfo>();
			}

			// Left joins keep systems that have no linked types or no matching items, giving them
			// a count of 0; COUNT(DISTINCT i.Id) stops an item from being counted twice when
			// several link rows reach it. The first parameter filters items by inspection and the
			// second selects the template.
			const string query = @"
                SELECT
	                s.Id AS InspectionSystemId,
                    s.ServerSystemId,
	                s.Name,
	                COUNT(DISTINCT i.Id) AS SelectedItemsCount
                FROM
	                InspectionSystem AS s
	                LEFT JOIN InspectionSystemToInspectionTypeLink AS lnkTypeSystem ON lnkTypeSystem.InspectionSystemId = s.Id
	                LEFT JOIN InspectionType t ON lnkTypeSystem.InspectionTypeId = t.Id
	                LEFT JOIN InspectionItem i ON i.InspectionTypeId = t.Id AND i.InspectionId = ?
                WHERE
	                s.InspectionFormTemplateId = ?
                GROUP BY
	                s.Id,
	                s.Name
                ORDER BY
	                s.OrderIndex  ";

			// Counts this inspection's items whose type is linked to no system of the template and
			// whose type Kind equals the given value; the parameters are template id, inspection
			// id, then the Kind text.
			const string audioNotesCountQuery = @"
                SELECT
	                COUNT(DISTINCT i.Id) AS SelectedItemsCount
                FROM
	                InspectionItem i
                    INNER JOIN InspectionType t ON t.Id = i.InspectionTypeId
                WHERE
                    NOT EXISTS(
                                SELECT 1 
                                FROM InspectionSystemToInspectionTypeLink AS lnkTypeSystem 
                                INNER JOIN InspectionSystem AS s ON lnkTypeSystem.InspectionSystemId = s.Id
                                WHERE lnkTypeSystem.InspectionTypeId = i.InspectionTypeId
                                AND s.InspectionFormTemplateId = ?
                                )
	                AND i.InspectionId = ?

                    AND t.Kind = ?  ";

			// Same as the audio query but with Kind not equal to the value, so the two queries
			// split the unlinked items between Audio Notes and Other.
			const string otherCountQuery = @"
                SELECT
	                COUNT(DISTINCT i.Id) AS SelectedItemsCount
                FROM
	                InspectionItem i
                    INNER JOIN InspectionType t ON t.Id = i.InspectionTypeId
                WHERE
                    NOT EXISTS(
                                SELECT 1 
                                FROM InspectionSystemToInspectionTypeLink AS lnkTypeSystem 
                                INNER JOIN InspectionSystem AS s ON lnkTypeSystem.InspectionSystemId = s.Id
                                WHERE lnkTypeSystem.InspectionTypeId = i.InspectionTypeId
                                AND s.InspectionFormTemplateId = ?
                               )
	                AND i.InspectionId = ?
                    AND t.Kind != ?  ";

			return DbContext.RunDbOperation(() =>
			{
				IList<ShortInspectionSystemInfo> infos = null;
				lock(DbContext.Locker)
				{
					infos = DbContext.DB.Query<ShortInspectionSystemInfo>(query, editedInspection.Id, inspectionFormTemplateId);
				}

				//remove system with "Other" name
				ShortInspectionSystemInfo other = null;
				// A stored system with an empty ServerSystemId and the localized Other name is set
				// aside for removal, because a computed Other entry is appended below; the
				// remaining rows are marked Normal.
				foreach (ShortInspectionSystemInfo systemInfo in infos)
				{
					if (systemInfo.ServerSystemId == Guid.Empty &&
					    systemInfo.Name == CmMessages.Common.Other)
					{
						other = systemInfo;
					}
					else
					{
						systemInfo.Type = ShortInspectionSystemInfoType.Normal;
					}
				}
				if(other != null)
				{
					infos.Remove(other);
				}

				if (UserSettingsLogic.Instance.ShowRecentlyUsed)
				{
					//add system with "Recently Used" name
					var recentlyUsed = new ShortInspectionSystemInfo
					{
						InspectionSystemId = 0,
						Name = CmMessages.RepairTypeCategory.RecentlyUsed,
						SelectedItemsCount = 0,
						Type = ShortInspectionSystemInfoType.RecentlyUsed
					};
					// Index 0 keeps Recently Used at the top, ahead of Audio Notes and the
					// template's systems.
					infos.Insert(0, recentlyUsed);
				}

				//calc items in Other system
				var otherSelectedItemsCount = 0;
				lock(DbContext.Locker)
				{
					otherSelectedItemsCount = DbContext.DB.ExecuteScalar<int>(otherCountQuery, inspectionFormTemplateId,
					                                                          editedInspection.Id, InspectionTypeKind.FakeAudioType.ToString());
				}
				// The computed Other entry is appended last, and only when unlinked non-audio
				// items exist.
				if (otherSelectedItemsCount > 0)
				{
					infos.Add(new ShortInspectionSystemInfo
					{
						Name = CmMessages.Common.Other,
						Type = ShortInspectionSystemInfoType.Other,
						SelectedItemsCount = otherSelectedItemsCount
					});
				}

				//calc items in Audio Notes system
				var audioNotesSelectedItemsCount = 0;
				lock(DbContext.Locker)
				{
					audioNotesSelectedItemsCount = DbContext.DB.ExecuteScalar<int>(audioNotesCountQuery, inspectionFormTemplateId,
                                                   editedInspection.Id, InspectionTypeKind.FakeAudioType.ToString());
				}
				if (audioNotesSelectedItemsCount > 0)
				{
					// Index 1 puts Audio Notes after Recently Used when that is shown, and
					// otherwise after the first system; with no entry at all it goes first.
					infos.Insert(Math.Min(1, infos.Count), new ShortInspectionSystemInfo
					{
						Name = CmMessages.AudioNotes.AudioSystemName,
						Type = ShortInspectionSystemInfoType.AudioNotes,
						SelectedItemsCount = audioNotesSelectedItemsCount
					});
				}

				return infos;
			});
		}

		private static SqliteRepository<InspectionSystem> _InspectionSystemRepository = new SqliteRepository<InspectionSystem>();
	}
}
