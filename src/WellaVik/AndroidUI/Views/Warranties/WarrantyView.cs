/*
 * Declares the warranty screen on the warranty_view layout; ItemsScreenBase pairs the screen's
 * view model and the warranty DTO with WarrantyItemViewModel, the row model WarrantyItemView
 * binds.
 */
using Android.Content;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.UiController.ViewModels.Warranties;

namespace WellaVik.AndroidUI.Views.Warranties
{
    /// <summary>
    /// The warranty history of the reception's VIN.
    /// </summary>
    public class WarrantyView : ItemsScreenBase<WarrantyViewModel, WarrantyDto, WarrantyItemViewModel>
    {
        public WarrantyView(Context context)
            : base(context, Resource.Layout.warranty_view)
        {
        }
    }
}
