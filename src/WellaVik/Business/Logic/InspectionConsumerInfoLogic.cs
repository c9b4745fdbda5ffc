/*
 * Looks up, saves, deletes and copies the consumer info row of an inspection. The row is matched
 * by InspectionId, and the delete and copy helpers build on that lookup.
 */
using OrmTest;
using System;
using System.Linq;

namespace WellaVik.Business.Logic
{
    public class InspectionConsumerInfoLogic
    {
        static SqliteRepository<InspectionConsumerInfo> _InspectionConsumerInfoRepository =
            new SqliteRepository<InspectionConsumerInfo>();

        public static InspectionConsumerInfo GetForInspection(int inspectionId)
        {
            // The query runs under the shared DbContext lock. It returns the first row for the
            // inspection, or null if there is none.
            lock (DbContext.Locker)
            {
                return DbContext.DB.Table<InspectionConsumerInfo>().
                    Where(x => x.InspectionId == inspectionId).
                    FirstOrDefault();
            }
        }

        public static void Save(InspectionConsumerInfo inspectionConsumerInfo)
        {
            _InspectionConsumerInfoRepository.Save(inspectionConsumerInfo);
        }

        public static void Delete(InspectionConsumerInfo inspectionConsumerInfo)
        {
            // Passing null throws here, so callers must check first, as DeleteByInspectionId does.
            if (inspectionConsumerInfo == null)
                throw new ArgumentNullException("inspectionConsumerInfo");

            _InspectionConsumerInfoRepository.Delete(inspectionConsumerInfo);
        }

        public static void DeleteByInspectionId(int inspectionId)
        {
            var inspectionConsumerInfo = GetForInspection(inspectionId);

            // If the inspection has no consumer info, nothing happens.
            if (inspectionConsumerInfo != null)
            {
                Delete(inspectionConsumerInfo);
            }
        }

        /// <summary>
        /// Clones src, points the clone at another inspection and saves it through the repository.
        /// </summary>
        internal static InspectionConsumerInfo CreateDeepCopy(int newInspectionConsumerInfoInspectionId, InspectionConsumerInfo src)
        {
            var res = (InspectionConsumerInfo)src.Clone();

            res.InspectionId = newInspectionConsumerInfoInspectionId;

            Save(res);

            return res;
        }
    }
}
