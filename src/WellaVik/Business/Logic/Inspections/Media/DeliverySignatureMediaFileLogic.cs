/*
 * Finds, creates, saves and deletes a customer's hand-over signature. Creation records the signed
 * area and the agreement in force, stores the file path through MediaFileHelpers, and then saves
 * the row through a shared repository.
 */
using OrmTest;
using WellaVik.Common.Drawings;

namespace WellaVik.Business.Logic.Inspections.Media
{
    /// <summary>
    /// The customer's signature at hand-over: at most one an inspection.
    /// </summary>
    public static class DeliverySignatureMediaFileLogic
    {
        private static SqliteRepository<DeliverySignatureMediaFile> _Repository = new SqliteRepository<DeliverySignatureMediaFile>();

        /// <summary>
        /// Null when the inspection has no delivery signature.
        /// </summary>
        public static DeliverySignatureMediaFile GetForInspection(int inspectionId)
        {
            lock (DbContext.Locker)
            {
                return DbContext.DB.Table<DeliverySignatureMediaFile>().FirstOrDefault(x => x.InspectionId == inspectionId);
            }
        }

        /// <summary>
        /// A null agreement id takes the delivery agreement now in force.
        /// </summary>
        public static DeliverySignatureMediaFile CreateForInspection(int inspectionId, string filePath, Rectangle area, int? signatureAgreementId = null)
        {
            // A new signature starts as Local, and the Rectangle's Left, Top, Width and Height are
            // copied as the signed area.
            var signatureFile = new DeliverySignatureMediaFile
            {
                InspectionId = inspectionId,
                SignatureAgreementId = signatureAgreementId ?? AppStateLogic.Instance.DeliverySignatureAgreementId,
                Status = MediaFileStatus.Local,
                Left = area.Left,
                Top = area.Top,
                Width = area.Width,
                Height = area.Height
            };
            // Must come before Save so the row is written with the path already made relative to
            // the media folder; for example, a file under that folder keeps only the part of its
            // path below it.
            MediaFileHelpers.SetFilePath(signatureFile, filePath);
            Save(signatureFile);
            return signatureFile;
        }

        public static void Save(DeliverySignatureMediaFile signatureMediaFile)
        {
            _Repository.Save(signatureMediaFile);
        }

        public static void Delete(DeliverySignatureMediaFile signatureMediaFile)
        {
            // Goes through MediaFileLogic rather than the repository that Save uses.
            MediaFileLogic.DeleteMediFileImplement(signatureMediaFile);
        }
    }
}
