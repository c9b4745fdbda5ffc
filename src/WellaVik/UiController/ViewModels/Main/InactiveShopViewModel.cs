/*
 * Drives a screen that lets the user send an email to support: SendEmail raises IsSending and
 * hands SendEmailLogic.SendToSupport to a background thread, and the result comes back through the
 * static SendEmailLogic.EmailSent event. The handler is attached in OnShow and detached in OnHide,
 * so only a shown screen reacts to results. On the UI thread it clears IsSending and raises this
 * view model's own EmailSent only when the send succeeded.
 */
using System;
using WellaVik.Business.Logic;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Main;

namespace WellaVik.UiController.ViewModels.Main
{
    public class InactiveShopViewModel : ViewModelBase
    {
        private bool _IsSending;

        public event EventHandler EmailSent;

        public bool IsSending
        {
            get { return _IsSending; }
            private set
            {
                if (_IsSending == value) return;
                _IsSending = value;
                OnPropertyChanged(nameof(IsSending));
            }
        }

        #region ViewModelBase impl.

        public override void OnShow()
        {
            base.OnShow();
// Hides the shared tab bar for as long as this screen is shown.
IocHelper.Get<WellaVik.UiController.Models.Main.MainViewModel>(null).IsTabBarVisible = false;

            SendEmailLogic.EmailSent += SendEmailLogic_EmailSent;
        }

        public override void OnHide()
        {
            base.OnHide();
            SendEmailLogic.EmailSent -= SendEmailLogic_EmailSent;
        }
        #endregion ViewModelBase impl.

        #region Actions

        public void SendEmail()
        {
            IsSending = true;
            RunOnBackgroundThread(SendEmailLogic.SendToSupport, nameof(SendEmail));
        }

        #endregion Actions

        #region Handlers

        private void SendEmailLogic_EmailSent(object sender, EmailSentEventArgs e)
        {
            RunOnUiThread(() =>
            {
                IsSending = false;

                if (e.SentSuccessfully)
                    EmailSent?.Invoke(this, null);

            }, nameof(SendEmailLogic_EmailSent));
        }
        #endregion Handlers
    }
}
