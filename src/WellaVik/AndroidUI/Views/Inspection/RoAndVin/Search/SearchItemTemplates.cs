/*
 * Row templates for the customer and vehicle search popups. The shared base inflates the popup
 * item layout, hides its selection mark and offers SetLines to fill a caption and two detail
 * labels. Each subclass maps its model's captions onto those three lines.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin.Search
{
    /// <summary>
    /// A row of a search result list: a caption and two lines of details.
    /// </summary>
    public abstract class SearchItemTemplateBase<T> : ItemTemplateBase<T>
        where T : class
    {
        protected SearchItemTemplateBase(Context context)
            : base(context, Resource.Layout.cm_popup_item)
        {
            // Rows built from these templates never show the selection mark.
            FindViewById(Resource.Id.imgSelected).Visibility = ViewStates.Gone;
        }

        protected void SetLines(string caption, string details, string moreDetails)
        {
            FindViewById<TextView>(Resource.Id.lblCaption).Text = caption;
            FindViewById<TextView>(Resource.Id.lblDetails).Text = details;
            FindViewById<TextView>(Resource.Id.lblMoreDetails).Text = moreDetails;
        }
    }

    public class CustomerItemTemplate : SearchItemTemplateBase<CustomerItemViewModel>
    {
        public CustomerItemTemplate(Context context)
            : base(context)
        {
        }

        public override void SetupDataModel(CustomerItemViewModel model)
        {
            base.SetupDataModel(model);
            // Customer rows show name, then mobile, then plates. The model is used directly, so a
            // null model throws here.
            SetLines(model.CustomerFullName, model.MobileCaption, model.PlatesCaption);
        }
    }

    public class VehicleItemTemplate : SearchItemTemplateBase<VehicleItemViewModel>
    {
        public VehicleItemTemplate(Context context)
            : base(context)
        {
        }

        public override void SetupDataModel(VehicleItemViewModel model)
        {
            base.SetupDataModel(model);
            // Vehicle rows show vehicle info, then plates, then VIN.
            SetLines(model.VehicleInfoCaption, model.PlatesCaption, model.VinCaption);
        }
    }
}
