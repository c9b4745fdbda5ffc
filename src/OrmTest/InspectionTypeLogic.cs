/*
 * Reads and saves inspection types, and builds the lists of types shown for one row of an
 * inspection's system list. GetById and Save go through a shared repository, while the other reads
 * use DbContext.DB under DbContext.Locker. GetForSystem assembles one parameterised SQL query
 * whose filter and sort depend on the kind of system row. It then attaches each listed type's item
 * for the inspection in memory.
 */
using System.Text;

namespace OrmTest
{
	public static class InspectionTypeLogic
	{
		static SqliteRepository<InspectionType> _InspectionTypeRepository = new SqliteRepository<InspectionType>();

		public static InspectionType GetById(int id)
		{
			return _InspectionTypeRepository.GetById(id);
		}

		public static InspectionType GetByServerId(int serverId)
		{
			lock (DbContext.Locker)
			{
				// FirstOrDefault gives null when no local type carries that server id.
				return DbContext.DB.Table<InspectionType>().Where(x => x.ServerId == serverId).FirstOrDefault();
			}
		}

		public static void Save(InspectionType type)
		{
			_InspectionTypeRepository.Save(type);
		}

		/// <summary>
		/// The types a row of the inspection's system list stands for, whose names contain the
		/// filter, each with the inspection's item of that type (if any) and its counts.
		/// </summary>
		public static IList<InspectionTypeDetailed> GetForSystem(int inspectionId, ShortInspectionSystemInfoType systemType, int systemId, string filter)
		{
			var inspection = InspectionLogic.GetById(inspectionId);
			// templateId stays 0 when the inspection or its selected template is missing; the
			// template-membership test is then run against 0.
			int templateId = inspection == null ? 0 : InspectionFormTemplateLogic.GetSelectedForInspection(inspection)?.Id ?? 0;
			// True when the type is linked to any system of the given template. Its ? is bound to
			// templateId in the Other and All branches.
			const string inTemplate = "EXISTS(SELECT 1 FROM InspectionSystemToInspectionTypeLink l2 INNER JOIN InspectionSystem s2 ON s2.Id = l2.InspectionSystemId WHERE l2.InspectionTypeId = t.Id AND s2.InspectionFormTemplateId = ?)";
			string audio = InspectionTypeKind.FakeAudioType.ToString();

			// Arguments must follow the ? placeholders in text order: the inspection id for the
			// item join comes first, then whatever the branch adds, then the name pattern last.
			var args = new List<object> { inspectionId };
			// The LEFT JOINs keep types that have no item in this inspection. For those, the
			// counts come out 0, AudioDurationSeconds is NULL (SUM over no rows), PartsQuantity is
			// 0 and HasPartsInfo is false. The Details column reads l.Details, and alias l exists
			// only in the Normal branch.
			var sql = new StringBuilder(@"
SELECT
	t.*,
	" + (systemType == ShortInspectionSystemInfoType.Normal ? "l.Details" : "NULL") + @" AS Details,
	(SELECT COUNT(*) FROM InspectionItemComment c WHERE c.InspectionItemId = i.Id) AS CommentsCount,
	(SELECT COUNT(*) FROM MediaFile m WHERE m.InspectionItemId = i.Id AND m.Type = 0) AS PhotosCount,
	(SELECT COUNT(*) FROM MediaFile m WHERE m.InspectionItemId = i.Id AND m.Type = 1) AS VideosCount,
	(SELECT SUM(m.DurationSeconds) FROM MediaFile m WHERE m.InspectionItemId = i.Id AND m.Type = 2) AS AudioDurationSeconds,
	(SELECT COUNT(*) FROM InspectionItemJob j WHERE j.InspectionItemId = i.Id) AS JobsCount,
	IFNULL(p.PartsQuantity, 0) AS PartsQuantity,
	p.Id IS NOT NULL AS HasPartsInfo
FROM
	InspectionType t
	LEFT JOIN InspectionItem i ON i.InspectionTypeId = t.Id AND i.InspectionId = ?
	LEFT JOIN InspectionItemPartsInfo p ON p.InspectionItemId = i.Id
");
			string order = "t.Name";
			switch (systemType)
			{
				case ShortInspectionSystemInfoType.Normal:
					// The inner join limits the list to the system's linked types and supplies l
					// for Details and OrderIndex. WHERE 1 lets the name filter start with AND, as
					// in the other branches.
					sql.Append("	INNER JOIN InspectionSystemToInspectionTypeLink l ON l.InspectionTypeId = t.Id AND l.InspectionSystemId = ?\nWHERE 1");
					args.Add(systemId);
					order = "l.OrderIndex";
					break;
				case ShortInspectionSystemInfoType.RecentlyUsed:
					// Non-audio types used by some other inspection, listed by the newest item of
					// that type (highest Id) first.
					sql.Append("WHERE t.Kind != ? AND EXISTS(SELECT 1 FROM InspectionItem r WHERE r.InspectionTypeId = t.Id AND r.InspectionId != ?)");
					args.Add(audio);
					args.Add(inspectionId);
					order = "(SELECT MAX(r.Id) FROM InspectionItem r WHERE r.InspectionTypeId = t.Id) DESC";
					break;
				case ShortInspectionSystemInfoType.Other:
					// Types outside the selected template. A template-only type appears only when
					// this inspection already has an item of it.
					sql.Append("WHERE t.Kind != ? AND NOT " + inTemplate + " AND (t.ShowOnlyInTemplate = 0 OR i.Id IS NOT NULL)");
					args.Add(audio);
					args.Add(templateId);
					break;
				case ShortInspectionSystemInfoType.All:
					// Every non-audio type except a template-only one that neither has an item
					// here nor belongs to the selected template.
					sql.Append("WHERE t.Kind != ? AND (t.ShowOnlyInTemplate = 0 OR i.Id IS NOT NULL OR " + inTemplate + ")");
					args.Add(audio);
					args.Add(templateId);
					break;
				case ShortInspectionSystemInfoType.AudioNotes:
				case ShortInspectionSystemInfoType.AllAudioNotes:
					// Only audio-note types that this inspection has items for.
					sql.Append("WHERE t.Kind = ? AND i.Id IS NOT NULL");
					args.Add(audio);
					break;
				case ShortInspectionSystemInfoType.NoIssuesSection:
					sql.Append("WHERE i.Priority = ?");
					args.Add((int)InspectionItemPriority.Green);
					break;
				default:
					// Any other kind lists types whose item here has media. With no item, i.Id is
					// NULL and the EXISTS fails.
					sql.Append("WHERE EXISTS(SELECT 1 FROM MediaFile m WHERE m.InspectionItemId = i.Id)");
					break;
			}
			sql.Append(" AND t.Name LIKE ? ORDER BY " + order);
			// The filter is wrapped in %, so it matches anywhere in the name. An empty or null
			// filter gives a pattern that matches every name.
			args.Add("%" + filter + "%");

			lock (DbContext.Locker)
			{
				var types = DbContext.DB.Query<InspectionTypeDetailed>(sql.ToString(), args.ToArray());
				// All of the inspection's items are read in one query and matched per type in
				// memory; FirstOrDefault keeps one item when a type has several.
				var items = DbContext.DB.Table<InspectionItem>().Where(x => x.InspectionId == inspectionId).ToList();
				foreach (var type in types)
				{
					type.InspectionItem = items.FirstOrDefault(x => x.InspectionTypeId == type.Id);
				}
				return types;
			}
		}
	}
}
