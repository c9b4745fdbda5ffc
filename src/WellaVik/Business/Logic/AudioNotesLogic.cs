using System.IO;
using OrmTest;
using WellaVik.Common.Constants;

namespace WellaVik.Business.Logic
{
    /// <summary>
    /// An audio note is an inspection item with one audio file. Until it is given an existing item
    /// type, its type is one of its own of the kind FakeAudioType, named as the note.
    /// </summary>
    public static class AudioNotesLogic
    {
        /// <summary>
        /// Deletes a recording that became no note.
        /// </summary>
        public static void DropAudioFile(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// Without a type the note gets its own audio type, named name or "Audio note n".
        /// </summary>
        public static InspectionItem CreateAudioNoteInspectionItem(int inspectionId, string fileName, int? typeId, string name, TimeSpan duration)
        {
            return DbContext.RunDbOperation(() =>
            {
                if (!typeId.HasValue)
                {
                    int number = DbContext.DB.ExecuteScalar<int>(
                        "SELECT COUNT(*) FROM InspectionItem i INNER JOIN InspectionType t ON t.Id = i.InspectionTypeId WHERE i.InspectionId = ? AND t.Kind = ?",
                        inspectionId, InspectionTypeKind.FakeAudioType.ToString()) + 1;
                    typeId = CreateAudioType(name ?? string.Format(CmMessages.AudioNotes.DefaultNameFormat, number)).Id;
                }

                var item = new InspectionItem
                {
                    InspectionId = inspectionId,
                    InspectionTypeId = typeId.Value,
                    CreatedServerUserId = UserLogic.CurrentUser?.ServerUserId ?? 0
                };
                DbContext.DB.Insert(item);
                MediaFile audio = MediaFileLogic.Create(item, MediaFileType.Audio, fileName, true);
                audio.DurationSeconds = duration.TotalSeconds;
                MediaFileLogic.Save(audio);
                return item;
            });
        }

        /// <summary>
        /// A type id gives the note that item type; a name alone names the note's own audio type
        /// (made anew when the note has an item type). An audio type left without items is deleted.
        /// </summary>
        public static void Rename(InspectionItem inspectionItem, int? typeId, string name)
        {
            DbContext.RunDbOperation(() =>
            {
                var current = DbContext.DB.Find<InspectionType>(inspectionItem.InspectionTypeId);
                if (!typeId.HasValue && current != null && current.Kind == InspectionTypeKind.FakeAudioType)
                {
                    current.Name = name;
                    DbContext.DB.Update(current);
                    return;
                }

                int newTypeId = typeId ?? CreateAudioType(name).Id;
                if (newTypeId == inspectionItem.InspectionTypeId)
                    return;
                inspectionItem.InspectionTypeId = newTypeId;
                DbContext.DB.Update(inspectionItem);
                if (current != null && current.Kind == InspectionTypeKind.FakeAudioType
                    && DbContext.DB.Table<InspectionItem>().Count(x => x.InspectionTypeId == current.Id) == 0)
                {
                    DbContext.DB.Delete(current);
                }
            });
        }

        /// <summary>
        /// Item types a note can be given, by name: those whose name holds the filter, less audio types
        /// and types of the inspection's other items. The note's own type carries the note's item and
        /// counts.
        /// </summary>
        public static IList<InspectionTypeDetailed> SearchForAudioNotes(string filter, int inspectionId, int? inspectionItemId)
        {
            lock (DbContext.Locker)
            {
                List<InspectionTypeDetailed> types = DbContext.DB.Query<InspectionTypeDetailed>(
                    @"SELECT t.* FROM InspectionType t
                    WHERE t.Kind != ? AND t.Name LIKE ?
                        AND NOT EXISTS (SELECT 1 FROM InspectionItem i WHERE i.InspectionTypeId = t.Id AND i.InspectionId = ? AND i.Id != ?)
                    ORDER BY t.Name",
                    InspectionTypeKind.FakeAudioType.ToString(), "%" + filter + "%", inspectionId, inspectionItemId ?? 0);

                InspectionItem item = inspectionItemId.HasValue ? DbContext.DB.Find<InspectionItem>(inspectionItemId.Value) : null;
                InspectionTypeDetailed own = item == null ? null : types.FirstOrDefault(x => x.Id == item.InspectionTypeId);
                if (own != null)
                {
                    List<MediaFile> files = DbContext.DB.Table<MediaFile>().Where(x => x.InspectionItemId == item.Id).ToList();
                    own.InspectionItem = item;
                    own.PhotosCount = files.Count(x => x.Type == MediaFileType.Photo);
                    own.VideosCount = files.Count(x => x.Type == MediaFileType.Video);
                    own.AudioDurationSeconds = (float)files.Where(x => x.Type == MediaFileType.Audio).Sum(x => x.DurationSeconds);
                    own.CommentsCount = DbContext.DB.Table<InspectionItemComment>().Count(x => x.InspectionItemId == item.Id);
                    own.PartsQuantity = InspectionItemPartsInfoLoigc.GetQuantity(item.Id);
                }
                return types;
            }
        }

        private static InspectionType CreateAudioType(string name)
        {
            var type = new InspectionType { Name = name, Kind = InspectionTypeKind.FakeAudioType };
            DbContext.DB.Insert(type);
            return type;
        }
    }
}
