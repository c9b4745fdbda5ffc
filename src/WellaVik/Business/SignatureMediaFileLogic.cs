/*
 * Creates, finds, copies and deletes signature image records linked to an inspection. Both public
 * create methods go through one private builder that sets the agreement id, status, signed area
 * and file path, then saves through a SQLite repository. A copy clones a record, points it at
 * another inspection and saves it. Lookup by inspection holds DbContext.Locker, while deletes go
 * through MediaFileLogic.
 */
using System.Linq;
using WellaVik.Common.Drawings;
using OrmTest;

namespace WellaVik.Business
{
    public static class SignatureMediaFileLogic
    {
        #region Internal Members
        internal static SignatureMediaFile CreateDeepCopy(int newSignatureMediaFileInspectionId,
            SignatureMediaFile src)
        {
            // The copy is saved right away, so the caller gets back a stored record under the new
            // inspection.
            SignatureMediaFile copy =  (SignatureMediaFile)src.Clone(0);
            copy.InspectionId = newSignatureMediaFileInspectionId;
            Save(copy);
            return copy;
        }
        #endregion

        public static SignatureMediaFile GetForInspection(int inspectionId)
        {
            lock (DbContext.Locker)
            {
                // Returns the first match, or null when the inspection has none; the lock keeps
                // this query in turn with other code that locks DbContext.Locker.
                return DbContext.DB.Table<SignatureMediaFile>().FirstOrDefault(x => x.InspectionId == inspectionId);
            }
        }

        public static SignatureMediaFile CreateForSharedInspection(int inspectionId, string filePath, Rectangle area,
            int? signatureAgreementId = null)
        {
            // Shared inspections start as Downloaded instead of Local; that is the only difference
            // between the two create methods.
            return CreateSignatureMediaFile(inspectionId, filePath, area, signatureAgreementId, true);
        }

        public static SignatureMediaFile CreateForInspection(int inspectionId, string filePath, Rectangle area,
            int? signatureAgreementId = null)
        {
            return CreateSignatureMediaFile(inspectionId, filePath, area, signatureAgreementId, false);
        }

        public static void DeleteByInspectionId(int inspectionId)
        {
            // Deletes at most one record, the first match found, and does nothing when there is
            // none.
            SignatureMediaFile file = GetForInspection(inspectionId);
            if(file != null)
                Delete(file);
        }

        public static void Save(SignatureMediaFile signatureMediaFile)
        {
            _SignatureMediaFileRepository.Save(signatureMediaFile);
        }

        public static void Delete(SignatureMediaFile signatureMediaFile)
        {
            MediaFileLogic.DeleteMediFileImplement(signatureMediaFile);
        }

        #region Private Members

        private static SignatureMediaFile CreateSignatureMediaFile(int inspectionId,
            string filePath,
            Rectangle area, 
            int? signatureAgreementId = null,
            bool isServerOnly = false)
        {
            SignatureMediaFile signatureFile = new SignatureMediaFile 
            { 
                InspectionId= inspectionId,
            };

            // A null agreement id falls back to the current one from AppStateLogic; passing 7
            // stores 7 whatever the app state is.
            signatureFile.SignatureAgreementId = !signatureAgreementId.HasValue ? AppStateLogic.Instance.SignatureAgreementId : signatureAgreementId.Value;
            signatureFile.Status = isServerOnly ? MediaFileStatus.Downloaded : MediaFileStatus.Local;

            // A Rectangle at (10,20) with size 300x100 gives Left 10, Top 20, Width 300 and Height
            // 100.
            signatureFile.Left = area.Left;
            signatureFile.Top = area.Top;
            signatureFile.Width = area.Width;
            signatureFile.Height = area.Height;

            // The path is set before Save so the stored row includes it.
            MediaFileHelpers.SetFilePath(signatureFile, filePath);

            Save(signatureFile);
            return signatureFile;
        }
        #endregion

        /// <summary>
        /// All calls through this static class share one repository instance.
        /// </summary>
        private static SqliteRepository<SignatureMediaFile> _SignatureMediaFileRepository = new SqliteRepository<SignatureMediaFile>();
    }
}
