/*
 * Lists the vehicles a search found so the user can pick one, under the vehicle prompt title. The
 * static Show reuses the caller's popup field, or fills it on first use, and then shows it.
 */
using System;
using Android.Content;
using Android.Views;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.Common.Constants;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin.Search
{
    public class CmSelectVehiclePopup : CmSelectSearchItemPopupBase<VehicleItemViewModel>
    {
        public CmSelectVehiclePopup(Context context, IList<VehicleItemViewModel> items)
            : base(context, CmMessages.SelectVehiclePopup.Title, items)
        {
        }

        public static void Show(ViewGroup parentRoot, ref CmSelectVehiclePopup targetField, IList<VehicleItemViewModel> items, EventHandler<PopupClosedEventArgs> onPopupClosed)
        {
            // The items only count when the field is still empty; a popup already there keeps its
            // first list.
            Show(parentRoot, ref targetField, () => new CmSelectVehiclePopup(parentRoot.Context, items), onPopupClosed);
        }
    }
}
