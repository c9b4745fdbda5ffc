using OrmTest;

namespace WellaVik.Business.Logic.Inspections.Media
{
    /// <summary>
    /// The texts a customer signs under at hand-over, kept as SignatureAgreementLogic keeps the others.
    /// </summary>
    public static class DeliverySignatureAgreementLogic
    {
        /// <summary>
        /// Without a signature, the agreement now in force; null when there is none.
        /// </summary>
        public static SignatureAgreement GetForSignature(DeliverySignatureMediaFile signatureMediaFile)
        {
            return SignatureAgreementLogic.GetById(signatureMediaFile?.SignatureAgreementId ?? AppStateLogic.Instance.DeliverySignatureAgreementId);
        }

        /// <summary>
        /// Puts the shop's text in force; the caller saves AppState.
        /// </summary>
        public static void SetCurrent(string text)
        {
            AppStateLogic.Instance.DeliverySignatureAgreementId = SignatureAgreementLogic.GetOrCreate(AppStateLogic.Instance.DeliverySignatureAgreementId, text);
        }
    }
}
