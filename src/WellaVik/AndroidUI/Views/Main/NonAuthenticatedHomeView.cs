/*
 * Shows a spinner while the view model is loading and opens the sign-in screen on request. The
 * first setup and each model property change refresh the spinner. The sign-in button asks the app
 * service from the IoC container to show a LogInViewModel from this screen.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using OrmTest;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Main;
using WellaVik.UiController.ViewModels.Main.LogOut;

namespace WellaVik.AndroidUI.Views.Main
{
    /// <summary>
    /// The Home tab while nobody is signed in: a spinner while the device's standing is checked, and
    /// the way to the sign-in screen.
    /// </summary>
    public class NonAuthenticatedHomeView : ScreenBase<NonAuthenticatedHomeViewModel>
    {
        private ProgressBar pbChecking;
        private Button btnSignIn;

        public NonAuthenticatedHomeView(Context context)
            : base(context, Resource.Layout.non_authenticated_home_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref pbChecking, Resource.Id.pbChecking);
            SetLayoutPart(ref btnSignIn, Resource.Id.btnSignIn);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            btnSignIn.Click += BtnSignIn_Click;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Setup may run before a model is attached, and UpdateViews reads the model without a
            // check.
            if (ViewModel != null)
                UpdateViews();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            UpdateViews();
        }

        private void UpdateViews()
        {
            // Only the spinner follows the model; the sign-in button stays enabled during the
            // check.
            pbChecking.Visibility = ViewModel.IsLoading ? ViewStates.Visible : ViewStates.Gone;
        }

        private void BtnSignIn_Click(object sender, EventArgs e)
        {
            // A new ConstructorArg is built for every tap.
            IocHelper.Get<IApp>().ShowView<LogInViewModel>(this, new LogInViewModel.ConstructorArg());
        }
    }
}
