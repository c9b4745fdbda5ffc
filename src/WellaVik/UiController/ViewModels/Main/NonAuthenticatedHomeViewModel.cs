/*
 * Tracks whether authentication is in progress for the home screen shown to users who are not
 * signed in, and exposes it as IsLoading for binding. The constructor seeds the flag from the
 * current state and subscribes to the static AuthenticationLogic.StateChanged event. OnDestroy
 * must run to unsubscribe, because the static event otherwise keeps this instance referenced.
 */
using System;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Main;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main
{
    public class NonAuthenticatedHomeViewModel : ViewModelBase
    {
        private bool _IsLoading;

        public NonAuthenticatedHomeViewModel()
        {

            // Set through the field, so no change notification is raised during construction.
            _IsLoading = IsAuthenticationRunning;

            OrmTest.AuthenticationLogic.StateChanged += AuthenticationLogic_StateChanged;
        }

        private static bool IsAuthenticationRunning => (OrmTest.AuthenticationLogic.State).In(OrmTest.AuthenticationLogic.AuthenticationState.Checking,
            OrmTest.AuthenticationLogic.AuthenticationState.Authenticating);

        public bool IsLoading
        {
            get { return _IsLoading; }
            private set
            {
                if (_IsLoading == value) return;

                _IsLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public override void OnShow()
        {
            base.OnShow();
IocHelper.Get<WellaVik.UiController.Models.Main.MainViewModel>(null).IsTabBarVisible = true;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            OrmTest.AuthenticationLogic.StateChanged -= AuthenticationLogic_StateChanged;
        }

        public void LogOut()
        {
            OrmTest.UserLogic.LogOut();
        }

        private void AuthenticationLogic_StateChanged(object sender, EventArgs e)
        {
            // Later changes count both Checking and Authenticating as loading, like the initial state.
            var isLoading = IsAuthenticationRunning;

            if (IsLoading != isLoading)
                RunOnUiThread(() => { IsLoading = IsAuthenticationRunning; }, nameof(AuthenticationLogic_StateChanged));
        }


    }
}
