/*
 * Lists the customers a search found so the user can pick one, under the customer prompt title.
 * The static Show reuses the caller's popup field, or fills it on first use, and then shows the
 * popup.
 */
using System;
using Android.Content;
using Android.Views;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.Common.Constants;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin.Search
{
    public class CmSelectCustomerPopup : CmSelectSearchItemPopupBase<CustomerItemViewModel>
    {
        public CmSelectCustomerPopup(Context context, IList<CustomerItemViewModel> items)
            : base(context, CmMessages.SelectCustomerPopup.Title, items)
        {
        }

        /// <summary>
        /// The items only count the first time: once targetField holds a popup, the factory is not
        /// called and the old list stays.
        /// </summary>
        public static void Show(ViewGroup parentRoot, ref CmSelectCustomerPopup targetField, IList<CustomerItemViewModel> items, EventHandler<PopupClosedEventArgs> onPopupClosed)
        {
            Show(parentRoot, ref targetField, () => new CmSelectCustomerPopup(parentRoot.Context, items), onPopupClosed);
        }
    }
}
