/*
 * Binds one warranty row: the view is built from the warranty_item layout, and each bind copies
 * four string properties of the view model into four labels found by id.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Warranties;

namespace WellaVik.AndroidUI.Views.Warranties
{
    /// <summary>
    /// One warranty: status, description, repair date and kilometres.
    /// </summary>
    public class WarrantyItemView : ItemTemplateBase<WarrantyItemViewModel>
    {
        public WarrantyItemView(Context context)
            : base(context, Resource.Layout.warranty_item)
        {
        }

        /// <summary>
        /// Calls the base first, then looks each label up again on every bind; a null model sets
        /// all four labels' text to null instead of throwing.
        /// </summary>
        public override void SetupDataModel(WarrantyItemViewModel model)
        {
            base.SetupDataModel(model);
            FindViewById<TextView>(Resource.Id.lblStatus).Text = model?.Status;
            FindViewById<TextView>(Resource.Id.lblDescription).Text = model?.Description;
            FindViewById<TextView>(Resource.Id.lblDate).Text = model?.DateCaption;
            FindViewById<TextView>(Resource.Id.lblKilometrage).Text = model?.Kilometrage;
        }
    }
}
