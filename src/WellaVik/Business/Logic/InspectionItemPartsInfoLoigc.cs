/*
 * Stores parts information for a single inspection item, matched by InspectionItemId. The same
 * lookup serves reading, deleting, copying and reading the quantity. GetQuantity turns both a
 * missing row and a missing PartsQuantity into 0, so callers always get a number.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using OrmTest;
using System;
using System.Linq;

namespace WellaVik.Business.Logic
{
    public class InspectionItemPartsInfoLoigc
    {
        static SqliteRepository<InspectionItemPartsInfo> _InspectionItemPartsInfoRepository =
            new SqliteRepository<InspectionItemPartsInfo>();

        public static InspectionItemPartsInfo GetForInspectionItem(int inspectionItemId)
        {
            // Runs under the shared DbContext lock. Returns the first row for the item, or null.
            lock (DbContext.Locker)
            {
                return DbContext.DB.Table<InspectionItemPartsInfo>().
                    Where(x => x.InspectionItemId == inspectionItemId).
                    FirstOrDefault();
            }
        }

        public static void Save(InspectionItemPartsInfo inspectionItemPartsInfo)
        {
            _InspectionItemPartsInfoRepository.Save(inspectionItemPartsInfo);
        }

        public static void Delete(InspectionItemPartsInfo inspectionItemPartsInfo)
        {
            // A null argument throws. DeleteByInspectionItemId checks for null before it calls
            // here.
            if (inspectionItemPartsInfo == null)
                throw new ArgumentNullException("inspectionItemPartsInfo");

            _InspectionItemPartsInfoRepository.Delete(inspectionItemPartsInfo);
        }

        public static void DeleteByInspectionItemId(int inspectionItemId)
        {
            var inspectionItemPartsInfo = GetForInspectionItem(inspectionItemId);

            // If the item has no parts row, nothing is deleted.
            if (inspectionItemPartsInfo != null)
            {
                Delete(inspectionItemPartsInfo);
            }
        }

        /// <summary>
        /// Вернуть количество деталей для указанного InspectionItems
        /// </summary>
        public static int GetQuantity(int inspectionItemId)
        {
            var inspectionItemPartsInfo = GetForInspectionItem(inspectionItemId);
            // No row gives 0, and a row whose PartsQuantity is null also gives 0. A row with
            // PartsQuantity 3 gives 3.
            if (inspectionItemPartsInfo != null)
                return inspectionItemPartsInfo.PartsQuantity ?? 0;
            else
                return 0;
        }

        internal static InspectionItemPartsInfo CreateDeepCopy(int newInspectionItemPartsInfoInspectionItemId,
                                                                    InspectionItemPartsInfo src)
        {
            // The clone gets the new item's id and is saved as a row of its own.
            var res = (InspectionItemPartsInfo)src.Clone();

            res.InspectionItemId = newInspectionItemPartsInfoInspectionItemId;

            Save(res);

            return res;
        }
    }
}
