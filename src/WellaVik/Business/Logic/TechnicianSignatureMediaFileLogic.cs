/*
 * Handles the technician signature media file of an inspection: it looks the file up by
 * InspectionId, saves it, deletes it and copies it to another inspection.
 */
using OrmTest;
using System.Linq;


namespace WellaVik.Business.Logic
{
    public class TechnicianSignatureMediaFileLogic
    {
        internal static TechnicianSignatureMediaFile CreateDeepCopy(int newSignatureMediaFileInspectionId, TechnicianSignatureMediaFile src)
        {
            var res = (TechnicianSignatureMediaFile)src.Clone();

            res.InspectionId = newSignatureMediaFileInspectionId;

            // The clone is inserted directly rather than through Save, so it always becomes a new
            // row whatever its Id.
            DbContext.Insert(res);

            return res;
        }

        public static TechnicianSignatureMediaFile GetForInspection(int inspectionId)
        {
            lock (DbContext.Locker)
            {
                return DbContext.DB.Table<TechnicianSignatureMediaFile>()
                    .Where(x => x.InspectionId == inspectionId)
                    .FirstOrDefault();
            }
        }

        public static void Save(TechnicianSignatureMediaFile technicianSignatureMediaFile)
        {
            // An Id of 0 marks a record that has not been stored yet, so it is inserted; any other
            // Id is updated.
            if (technicianSignatureMediaFile.Id == 0)
                DbContext.Insert(technicianSignatureMediaFile);
            else
                DbContext.Update(technicianSignatureMediaFile);
        }

        public static void DeleteByInspectionId(int inspectionId)
        {
            var mediaFileForShop = GetForInspection(inspectionId);
            // If the inspection has no signature file, nothing is deleted.
            if (mediaFileForShop != null)
                Delete(mediaFileForShop);
        }

        public static void Delete(TechnicianSignatureMediaFile technicianSignatureMediaFile)
        {
            // Deletion is handed to the shared media file logic.
            MediaFileLogic.DeleteMediFileImplement(technicianSignatureMediaFile);
        }
    }
}
