/*
 * Shows three read-only values from HelpViewModel: the app version, the server version, and
 * whether the unread-notifications note is visible. The whole view is refreshed from the model
 * when static content is set up, and again on every property change whatever its name. The only
 * control event is the nav bar's back button.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels;

namespace WellaVik.AndroidUI.Views.Help
{
    /// <summary>
    /// The app's version, the server's (CMOS) version, and a note while notifications are unread.
    /// </summary>
    public class HelpView : ScreenBase<HelpViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private TextView lblAppVersion;
        private TextView lblCmosVersion;
        private TextView lblUnreadNotifications;

        public HelpView(Context context)
            : base(context, Resource.Layout.help_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref lblAppVersion, Resource.Id.lblAppVersion);
            SetLayoutPart(ref lblCmosVersion, Resource.Id.lblCmosVersion);
            SetLayoutPart(ref lblUnreadNotifications, Resource.Id.lblUnreadNotifications);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += BtnBack_Click;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // With no model there is nothing to show, and UpdateViews reads ViewModel without a
            // null check.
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
            lblAppVersion.Text = ViewModel.AppVersion;
            lblCmosVersion.Text = ViewModel.CmosVersion;
            // Gone rather than Invisible, so the note takes no space while nothing is unread.
            lblUnreadNotifications.Visibility = ViewModel.HasUnreadNotifications ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Pops this screen from the host's stack directly rather than through Close, so neither
        /// the keyboards nor a tab host are handled here.
        /// </summary>
        private void BtnBack_Click(object sender, EventArgs e)
        {
            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this, true);
        }
    }
}
