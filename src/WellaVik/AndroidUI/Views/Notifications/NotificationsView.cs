/*
 * Shows the notifications list and mirrors three view model properties onto controls: Items
 * becomes the repeater's source, IsRefreshing drives the pull-to-refresh spinner, and IsBusy shows
 * or hides a loading panel. OnLoadLayoutParts fills the control fields that every later hook
 * dereferences, so it has to run before them. Loading starts in OnShowFinished through
 * ViewModel.Load, and a pull runs RefreshCommand. Later changes arrive through
 * OnViewModelPropertyChanged, which updates only the control tied to the property named.
 */
using System.Collections;
using System.ComponentModel;
using Android.Content;
using AndroidX.SwipeRefreshLayout.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Notifications;

namespace WellaVik.AndroidUI.Views.Notifications
{
    /// <summary>
    /// The notifications under their day headers; loaded (then synced) whenever the screen is shown,
    /// synced again by pulling the list down.
    /// </summary>
    public class NotificationsView : ScreenBase<NotificationsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private SwipeRefreshLayout srlRefresh;
        private VirtualizedRepeater lvItems;
        /// <summary>
        /// Held across calls so ShowBusy can hide the panel that an earlier Show stored here
        /// through its ref argument.
        /// </summary>
        private LoadingPanel vwLoadingPanel;

        public NotificationsView(Context context)
            : base(context, Resource.Layout.notifications_view)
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
                ViewModel.RefreshCommand.Execute(null);
                // Reads IsRefreshing back right after the command runs. If the command left it
                // false, the spinner the pull started stops at once; if true, the spinner stays
                // until the IsRefreshing change clears it.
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
            ShowBusy();
        }

        public override void OnShowFinished()
        {
            base.OnShowFinished();
            // The null-conditional skips loading when the screen has no view model, matching the
            // early return in OnSetupStaticContent.
            ViewModel?.Load();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(NotificationsViewModel.Items))
                lvItems.ItemsSource = (IList)ViewModel.Items;
            else if (e.PropertyName == nameof(NotificationsViewModel.IsRefreshing))
                srlRefresh.Refreshing = ViewModel.IsRefreshing;
            else if (e.PropertyName == nameof(NotificationsViewModel.IsBusy))
                ShowBusy();
        }

        private void ShowBusy()
        {
            if (ViewModel.IsBusy)
                LoadingPanel.Show(this, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel, false);
        }
    }
}
