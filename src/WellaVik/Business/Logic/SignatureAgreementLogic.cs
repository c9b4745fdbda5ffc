using OrmTest;

namespace WellaVik.Business.Logic
{
    /// <summary>
    /// The texts a customer signs under. A changed text is a new agreement, so a signature keeps the
    /// text it was given under (its SignatureAgreementId).
    /// </summary>
    public static class SignatureAgreementLogic
    {
        /// <summary>
        /// Without a signature, the agreement now in force; null when there is none.
        /// </summary>
        public static SignatureAgreement GetForSignature(SignatureMediaFile signatureMediaFile)
        {
            return GetById(signatureMediaFile?.SignatureAgreementId ?? AppStateLogic.Instance.SignatureAgreementId);
        }

        /// <summary>
        /// Puts the shop's text in force; the caller saves AppState.
        /// </summary>
        public static void SetCurrent(string text)
        {
            AppStateLogic.Instance.SignatureAgreementId = GetOrCreate(AppStateLogic.Instance.SignatureAgreementId, text);
        }

        internal static SignatureAgreement GetById(int id)
        {
            lock (DbContext.Locker)
            {
                return DbContext.DB.Find<SignatureAgreement>(id);
            }
        }

        /// <summary>
        /// The current agreement when its text is the same, else a new one; 0 for no text.
        /// </summary>
        internal static int GetOrCreate(int currentId, string text)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            if (GetById(currentId)?.Text == text)
                return currentId;
            var agreement = new SignatureAgreement { Text = text };
            DbContext.Insert(agreement);
            return agreement.Id;
        }
    }
}
