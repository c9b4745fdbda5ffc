/*
 * Stores and removes the catalogue jobs chosen for inspection items. Reads and bulk deletes go
 * straight to the database under DbContext.Locker, while single saves and deletes go through a
 * shared repository.
 */
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;

namespace WellaVik.Business.Logic.Inspections.Estimates
{
    /// <summary>
    /// Catalogue jobs chosen for inspection items.
    /// </summary>
    public static class InspectionItemJobLogic
    {
        static SqliteRepository<InspectionItemJob> _InspectionItemJobRepository = new SqliteRepository<InspectionItemJob>();

        /// <summary>
        /// Null when the item has no job with that id; with several matches, the first one is
        /// returned.
        /// </summary>
        public static InspectionItemJob GetByInspectionItemAndJobId(int inspectionItemId, string jobId)
        {
            lock (DbContext.Locker)
            {
                return DbContext.DB.Table<InspectionItemJob>()
                    .Where(x => x.InspectionItemId == inspectionItemId && x.SelectedJobId == jobId)
                    .FirstOrDefault();
            }
        }

        public static void Save(InspectionItemJob job)
        {
            _InspectionItemJobRepository.Save(job);
        }

        public static void Delete(InspectionItemJob job)
        {
            _InspectionItemJobRepository.Delete(job);
        }

        /// <summary>
        /// Finds the jobs through the inspection's items, so it must run while those InspectionItem
        /// rows still exist; once they are deleted, no job matches and the jobs stay.
        /// </summary>
        public static void DeleteJobsByInspectionId(int inspectionId)
        {
            lock (DbContext.Locker)
            {
                DbContext.DB.Execute("DELETE FROM InspectionItemJob WHERE InspectionItemId IN (SELECT Id FROM InspectionItem WHERE InspectionId = ?)", inspectionId);
            }
        }

        public static void DeleteJobsByInspectionItemId(int inspectionItemId)
        {
            lock (DbContext.Locker)
            {
                DbContext.DB.Execute("DELETE FROM InspectionItemJob WHERE InspectionItemId = ?", inspectionItemId);
            }
        }
    }
}
