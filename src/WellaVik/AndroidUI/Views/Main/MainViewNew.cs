using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.Other;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Main;
using WellaVik.UiController.ViewModels.Appointments;
using OrmTest;

namespace WellaVik.AndroidUI.Views.Main
{
    /// <summary>
    /// The tab host: a tab bar with one tab for each MainTabPage, and above it the page of the current
    /// tab, a screen (ITabScreen) kept while the host lives and shown or hidden with the host. The shared MainViewModel holds the
    /// current page and whether the bar is shown.
    /// </summary>
    public class MainViewNew : ScreenBase<MainViewModel>
    {
        private readonly Dictionary<MainTabPage, ScreenBase> _PageScreens = new Dictionary<MainTabPage, ScreenBase>();
        private ScreenBase _PageScreen;
        private CmTabPanel tpTabs;
        private FrameLayout flTabContent;

        public MainViewNew(Context context)
            : base(context, Resource.Layout.main_view_new)
        {
        }

        /// <summary>
        /// The view model of a tab's page, null while the app has none for it. The account, reception
        /// and inspection work add theirs here (Home while nobody is signed in: NonAuthenticatedHome).
        /// </summary>
        private static Type GetPageViewModelType(MainTabPage page)
        {
            switch (page)
            {
                case MainTabPage.Home:
                    return OrmTest.UserLogic.CurrentUser == null ? typeof(WellaVik.UiController.ViewModels.Main.NonAuthenticatedHomeViewModel) : typeof(AppointmentsViewModel);
                case MainTabPage.Jobs:
                    if (OrmTest.UserLogic.CurrentUser == null)
                        return null;
                    // The checklist once the edited inspection has its order, else a walk-in reception.
                    return string.IsNullOrEmpty(OrmTest.InspectionEditLogic.GetCurrentlyEdited()?.RoNumber) ? typeof(InspectionReceptionViewModel) : typeof(OrmTest.InspectionViewModel);
                default:
                    return null;
            }
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref tpTabs, Resource.Id.tpTabs);
            this.SetLayoutPart(ref flTabContent, Resource.Id.flTabContent);
        }

        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref tpTabs);
            this.DestroyLayoutPart(ref flTabContent);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            tpTabs.SelectedIndexChanged += TpTabs_SelectedIndexChanged;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            tpTabs.SelectedIndexChanged -= TpTabs_SelectedIndexChanged;
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            AuthenticationLogic.StateChanged += AuthenticationLogic_StateChanged;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            AuthenticationLogic.StateChanged -= AuthenticationLogic_StateChanged;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            tpTabs.Visibility = ViewModel.IsTabBarVisible ? ViewStates.Visible : ViewStates.Gone;
            ShowCurrentPage();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            if (e.PropertyName == nameof(MainViewModel.IsTabBarVisible))
            {
                tpTabs.Visibility = ViewModel.IsTabBarVisible ? ViewStates.Visible : ViewStates.Gone;
            }
            else if (e.PropertyName == nameof(MainViewModel.CurrentPage))
            {
                ShowCurrentPage();
            }
        }

        public override void CallModelOnShow()
        {
            base.CallModelOnShow();
            _PageScreen?.CallModelOnShow();
        }

        public override void CallModelOnHide()
        {
            base.CallModelOnHide();
            _PageScreen?.CallModelOnHide();
        }

        /// <summary>
        /// A screen opened from the page (a scanner) hands its result to the page's model too.
        /// </summary>
        public override void OnPreviousScreenResult(object result)
        {
            base.OnPreviousScreenResult(result);
            _PageScreen?.OnPreviousScreenResult(result);
        }

        /// <summary>
        /// Back goes to the page first (to close its popups).
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            base.OnBackPressed(e);
            _PageScreen?.OnBackPressed(e);
        }

        public override bool CanShowRateAppDialog()
        {
            return _PageScreen == null || _PageScreen.CanShowRateAppDialog();
        }

        private void TpTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tpTabs.SelectedIndex >= 0)
            {
                ViewModel.CurrentPage = (MainTabPage)tpTabs.SelectedIndex;
            }
        }

        /// <summary>
        /// A check or sign-in may have signed the user out: Home then leads to sign-in.
        /// </summary>
        private void AuthenticationLogic_StateChanged(object sender, EventArgs e)
        {
            IocHelper.Get<IBackgroundThreadRunner>().RunOnUiThread(ShowCurrentPage, nameof(AuthenticationLogic_StateChanged));
        }

        /// <summary>
        /// Selects the tab of the current page and shows its page over the old one's.
        /// </summary>
        internal void ShowCurrentPage()
        {
            var page = ViewModel.CurrentPage;
            tpTabs.SelectedIndex = (int)page;

            var viewModelType = GetPageViewModelType(page);
            if (_PageScreen != null && _PageScreen.DataContext?.GetType() == viewModelType)
            {
                return;
            }

            var screenManager = ((HostActivity)Context).ScreenManager;
            screenManager.HideScreen(_PageScreen, ShowScreenFlags.None);
            _PageScreen = null;
            if (viewModelType == null)
            {
                return;
            }

            ScreenBase screen;
            if (!_PageScreens.TryGetValue(page, out screen) || screen.DataContext?.GetType() != viewModelType)
            {
                screen = (ScreenBase)IocHelper.Get<ScreenFactory>().Get(viewModelType, (Activity)Context);
                var viewModel = (ViewModelBase)IocHelper.Get(viewModelType, null);
                screen.DataContext = viewModel;
                viewModel.View = screen;
                screen.ParentScreen = this;
                _PageScreens[page] = screen;
            }

            _PageScreen = screen;
            screenManager.PreloadScreenLayoutIfNeeded(screen);
            if (screen.Parent == null)
            {
                flTabContent.AddView(screen);
            }
            screenManager.ShowScreen(screen, ShowScreenFlags.None);
        }
    }
}
