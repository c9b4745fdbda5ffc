/*
 * Shows the offers list with the same wiring as the notifications screen, except that a pull calls
 * ViewModel.Refresh directly and the loading panel follows IsLoading. The controls found in
 * OnLoadLayoutParts are used by every later hook. OnSetupStaticContent copies the current Items,
 * IsRefreshing and IsLoading, and OnViewModelPropertyChanged keeps them in step afterwards. No
 * hook here starts a load, so the list shows whatever Items holds until a pull or a change from
 * the view model.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using AndroidX.SwipeRefreshLayout.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Offers;

namespace WellaVik.AndroidUI.Views.Offers
{
    /// <summary>
    /// The shop's current offers; pulling the list down refreshes them from the server.
    /// </summary>
    public class OffersView : ScreenBase<OffersViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private SwipeRefreshLayout srlRefresh;
        private VirtualizedRepeater lvItems;
        private LoadingPanel vwLoadingPanel;

        public OffersView(Context context)
            : base(context, Resource.Layout.offers_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref srlRefresh, Resource.Id.srlRefresh);
            SetLayoutPart(ref lvItems, Resource.Id.lvItems);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            srlRefresh.Refresh += (s, e) =>
            {
                ViewModel.Refresh();
                // Syncs the spinner with IsRefreshing once Refresh returns. False stops the
                // spinner the pull showed; true leaves it running until the IsRefreshing change
                // arrives.
                srlRefresh.Refreshing = ViewModel.IsRefreshing;
            };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            // The cast needs Items to implement IList; otherwise it throws InvalidCastException.
            lvItems.ItemsSource = (IList)ViewModel.Items;
            srlRefresh.Refreshing = ViewModel.IsRefreshing;
            ShowLoading();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(OffersViewModel.Items))
                lvItems.ItemsSource = (IList)ViewModel.Items;
            else if (e.PropertyName == nameof(OffersViewModel.IsRefreshing))
                srlRefresh.Refreshing = ViewModel.IsRefreshing;
            else if (e.PropertyName == nameof(OffersViewModel.IsLoading))
                ShowLoading();
        }

        private void ShowLoading()
        {
            // Called both at setup and on each IsLoading change, so the panel matches the flag
            // whichever comes first.
            if (ViewModel.IsLoading)
                LoadingPanel.Show(this, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel, false);
        }
    }
}
