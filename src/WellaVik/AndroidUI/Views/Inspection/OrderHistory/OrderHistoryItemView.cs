/*
 * Fills one row of the order history list from its item model, copying the date, vehicle, plates
 * and name strings into four labels.
 */
using Android.Content;
using Android.Widget;
using App3.Controls.ContentControls;

namespace WellaVik.AndroidUI.Views.Inspection.OrderHistory
{
    /// <summary>
    /// One past order: delivery date, vehicle, plates and customer name.
    /// </summary>
    public class OrderHistoryItemView : ItemTemplateBase<OrderHistoryItemViewModel>
    {
        public OrderHistoryItemView(Context context)
            : base(context, Resource.Layout.order_history_item)
        {
        }

        public override void SetupDataModel(OrderHistoryItemViewModel model)
        {
            base.SetupDataModel(model);
            // Through ?. a null model blanks all four labels instead of throwing.
            FindViewById<TextView>(Resource.Id.lblDate).Text = model?.Date;
            FindViewById<TextView>(Resource.Id.lblVehicle).Text = model?.VehicleDetails;
            FindViewById<TextView>(Resource.Id.lblPlates).Text = model?.Plates;
            FindViewById<TextView>(Resource.Id.lblName).Text = model?.FullName;
        }
    }
}
