using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;

namespace WellaVik.AndroidUI.Views.Inspection.OrderHistory
{
    /// <summary>
    /// The past repair orders of the reception's VIN.
    /// </summary>
    public class OrderHistoryView : ItemsScreenBase<OrderHistoryViewModel, OrderHistoryDto, OrderHistoryItemViewModel>
    {
        public OrderHistoryView(Context context)
            : base(context, Resource.Layout.order_history_view)
        {
        }
    }
}
