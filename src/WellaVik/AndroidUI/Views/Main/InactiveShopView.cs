/*
 * Lets the user send a support e-mail and shows its progress and its outcome. While the model
 * reports sending, the button is disabled and the spinner is shown, and every model property
 * change refreshes both. The sent label is hidden on each click and shown again only when the
 * model raises EmailSent, so a send that never raises it leaves the label hidden.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Main;

namespace WellaVik.AndroidUI.Views.Main
{
    /// <summary>
    /// Shown when the server says the shop is inactive: an e-mail to support, and the word that it
    /// was sent.
    /// </summary>
    public class InactiveShopView : ScreenBase<InactiveShopViewModel>
    {
        private Button btnSendEmail;
        private ProgressBar pbSending;
        private TextView lblEmailSent;

        public InactiveShopView(Context context)
            : base(context, Resource.Layout.inactive_shop_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref btnSendEmail, Resource.Id.btnSendEmail);
            SetLayoutPart(ref pbSending, Resource.Id.pbSending);
            SetLayoutPart(ref lblEmailSent, Resource.Id.lblEmailSent);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            btnSendEmail.Click += BtnSendEmail_Click;
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            // This is paired with the unsubscribe below, so that a detached model stops calling
            // into this view.
            ViewModel.EmailSent += ViewModel_EmailSent;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            ViewModel.EmailSent -= ViewModel_EmailSent;
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // This is skipped while no model is attached, because UpdateViews reads the model
            // without a check.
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
            btnSendEmail.Enabled = !ViewModel.IsSending;
            pbSending.Visibility = ViewModel.IsSending ? ViewStates.Visible : ViewStates.Gone;
        }

        private void BtnSendEmail_Click(object sender, EventArgs e)
        {
            // Any earlier confirmation is hidden before a new send starts.
            lblEmailSent.Visibility = ViewStates.Gone;
            ViewModel.SendEmail();
        }

        private void ViewModel_EmailSent(object sender, EventArgs e)
        {
            lblEmailSent.Visibility = ViewStates.Visible;
        }
    }
}
