/*
 * Binds the shared signature screen to the inspection's signature model and file types and gives
 * it its title. All of its behaviour lives in the base.
 */
using Android.Content;
using OrmTest;
using WellaVik.UiController.ViewModels.Inspection.Signature;

namespace WellaVik.AndroidUI.Views.Inspection.Signature
{
    /// <summary>
    /// The customer's signature of the inspection.
    /// </summary>
    public class SignatureView : SignatureViewBase<SignatureViewModel, SignatureMediaFile>
    {
        public SignatureView(Context context)
            : base(context, "Customer signature")
        {
        }
    }
}
