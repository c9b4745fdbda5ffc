using Android.Content;
using OrmTest;
using WellaVik.UiController.ViewModels.Inspection.Signature;

namespace WellaVik.AndroidUI.Views.Inspection.Signature
{
    /// <summary>
    /// The customer's signature on delivery of the vehicle.
    /// </summary>
    public class DeliverySignatureView : SignatureViewBase<DeliverySignatureViewModel, DeliverySignatureMediaFile>
    {
        public DeliverySignatureView(Context context)
            : base(context, "Delivery signature")
        {
        }
    }
}
