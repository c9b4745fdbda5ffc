/*
 * Fills one offer row: each call of SetupDataModel writes the model's Name, Description and Price
 * into the caption, details and price labels, so calling it again with another model overwrites
 * all three.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Offers;

namespace WellaVik.AndroidUI.Views.Offers
{
    /// <summary>
    /// An offer row: name, description and price.
    /// </summary>
    public class OfferItemTemplate : ItemTemplateBase<OfferItemViewModel>
    {
        public OfferItemTemplate(Context context)
            : base(context, Resource.Layout.offer_item)
        {
        }

        public override void SetupDataModel(OfferItemViewModel model)
        {
            base.SetupDataModel(model);
            FindViewById<TextView>(Resource.Id.lblCaption).Text = model.Name;
            FindViewById<TextView>(Resource.Id.lblDetails).Text = model.Description;
            // Price is assigned as text directly, so any formatting comes from the view model.
            FindViewById<TextView>(Resource.Id.lblPrice).Text = model.Price;
        }
    }
}
