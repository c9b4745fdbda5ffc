/*
 * Mirrors the sign-in fields both ways: each text box writes its value to the view model, and
 * every model property change writes all the values and button states back. The buttons call the
 * model's sign-in, password reset and leave-account actions. The model answers through events, and
 * each answer shows an info popup with a fixed message. While the model is loading, a loading
 * panel is shown and the action buttons are disabled. A lifted touch on a remembered-user row
 * selects that user in the model by row index.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.UiController.ViewModels.Main.LogOut;

namespace WellaVik.AndroidUI.Views.Main.LogOut
{
    /// <summary>
    /// Sign-in: account name, e-mail, password, remember me and the remembered users (a tap picks
    /// one); the answers that are not a sign-in are told in a popup.
    /// </summary>
    public class LogInView : ScreenBase<LogInViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etAccountName;
        private EditText etEmail;
        private EditText etPassword;
        private CheckBox chkRememberMe;
        private Button btnLogIn;
        private Button btnForgotPassword;
        private Button btnLeaveAccount;
        private VirtualizedRepeater lvRememberedUsers;
        /// <summary>
        /// Both are handed by ref to their popup and panel helpers, so each later show or hide gets
        /// whatever the helper stored in them.
        /// </summary>
        private LoadingPanel vwLoadingPanel;
        private CmInfoPopup _InfoPopup;

        public LogInView(Context context)
            : base(context, Resource.Layout.log_in_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref etAccountName, Resource.Id.etAccountName);
            SetLayoutPart(ref etEmail, Resource.Id.etEmail);
            SetLayoutPart(ref etPassword, Resource.Id.etPassword);
            SetLayoutPart(ref chkRememberMe, Resource.Id.chkRememberMe);
            SetLayoutPart(ref btnLogIn, Resource.Id.btnLogIn);
            SetLayoutPart(ref btnForgotPassword, Resource.Id.btnForgotPassword);
            SetLayoutPart(ref btnLeaveAccount, Resource.Id.btnLeaveAccount);
            SetLayoutPart(ref lvRememberedUsers, Resource.Id.lvRememberedUsers);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += BtnBack_Click;
            etAccountName.TextChanged += EditText_TextChanged;
            etEmail.TextChanged += EditText_TextChanged;
            etPassword.TextChanged += EditText_TextChanged;
            chkRememberMe.Click += ChkRememberMe_Click;
            btnLogIn.Click += BtnLogIn_Click;
            btnForgotPassword.Click += BtnForgotPassword_Click;
            btnLeaveAccount.Click += BtnLeaveAccount_Click;
            lvRememberedUsers.ItemTouchEvent += LvRememberedUsers_ItemTouchEvent;
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            // Each handler turns a server answer into a popup, and the unsubscribe below must
            // remove the same three.
            ViewModel.WrongCredentialsReceived += ViewModel_WrongCredentialsReceived;
            ViewModel.RequestPasswordResetResponseReceived += ViewModel_RequestPasswordResetResponseReceived;
            ViewModel.InvalidRepairShopResponseReceived += ViewModel_InvalidRepairShopResponseReceived;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            ViewModel.WrongCredentialsReceived -= ViewModel_WrongCredentialsReceived;
            ViewModel.RequestPasswordResetResponseReceived -= ViewModel_RequestPasswordResetResponseReceived;
            ViewModel.InvalidRepairShopResponseReceived -= ViewModel_InvalidRepairShopResponseReceived;
        }

        /// <summary>
        /// The remembered users are loaded by the model's OnShow, which runs before this.
        /// </summary>
        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            // The list is bound to the model's own collection, and row taps index into that same
            // collection.
            lvRememberedUsers.ItemsSource = ViewModel.SavedTeamMemberList;
            UpdateViews();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            UpdateViews();
        }

        private void UpdateViews()
        {
            // Every property change rewrites all the fields and states, not just the one that
            // changed.
            SetText(etAccountName, ViewModel.AccountName);
            SetText(etEmail, ViewModel.Email);
            SetText(etPassword, ViewModel.Password);
            etAccountName.Enabled = ViewModel.IsAccountNameEditable;
            chkRememberMe.Checked = ViewModel.RememberMe;
            // Sign-in needs the model's ready flag and password reset needs an e-mail, and every
            // button here is blocked while loading.
            btnLogIn.Enabled = ViewModel.IsReady && !ViewModel.IsLoading;
            btnForgotPassword.Enabled = !string.IsNullOrEmpty(ViewModel.Email) && !ViewModel.IsLoading;
            // Leave account is offered only once an account is set.
            btnLeaveAccount.Visibility = ViewModel.IsAccountSet ? ViewStates.Visible : ViewStates.Gone;
            btnLeaveAccount.Enabled = !ViewModel.IsLoading;
            if (ViewModel.IsLoading)
                LoadingPanel.Show(this, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel, false);
        }

        private void ShowMessage(int messageId)
        {
            CmInfoPopup.Show(this, ref _InfoPopup, null, Resources.GetString(messageId), Resources.GetString(Resource.String.ok), null);
        }

        #region Control events

        /// <summary>
        /// Closes this screen through the host activity's screen stack, so Context must be a
        /// HostActivity.
        /// </summary>
        private void BtnBack_Click(object sender, EventArgs e)
        {
            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this, true);
        }

        private void EditText_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // One handler serves all three boxes, and any sender other than the account and e-mail
            // boxes is taken to be the password box.
            if (sender == etAccountName)
                ViewModel.AccountName = etAccountName.Text;
            else if (sender == etEmail)
                ViewModel.Email = etEmail.Text;
            else
                ViewModel.Password = etPassword.Text;
        }

        /// <summary>
        /// The box follows the model, whatever the click did to it.
        /// </summary>
        private void ChkRememberMe_Click(object sender, EventArgs e)
        {
            // The new value is toggled from the model's value, not the box's, and the box is then
            // forced to match. For example, a model at true goes to false and the box shows
            // unchecked.
            ViewModel.RememberMe = !ViewModel.RememberMe;
            chkRememberMe.Checked = ViewModel.RememberMe;
        }

        private void BtnLogIn_Click(object sender, EventArgs e)
        {
            // Closes any open keyboard first, then passes the model's own ArentAccountsMatch flag
            // into LogIn.
            HideAllKeyboards();
            ViewModel.LogIn(ViewModel.ArentAccountsMatch);
        }

        private void BtnForgotPassword_Click(object sender, EventArgs e)
        {
            // Sends the current e-mail and account name; the button is enabled only when the
            // e-mail is non-empty.
            ViewModel.RequestPasswordReset(ViewModel.Email, ViewModel.AccountName);
        }

        private void BtnLeaveAccount_Click(object sender, EventArgs e)
        {
            ViewModel.LeaveCurrentAccount();
        }

        private void LvRememberedUsers_ItemTouchEvent(object sender, ItemTouchEventArgs e)
        {
            // Only the Up action counts, so a tap selects once. The row index is used directly
            // against SavedTeamMemberList, so the rows must stay in that list's order.
            if (e.OriginalEventArgs.Event.Action == MotionEventActions.Up)
                ViewModel.SelectedTeamMember = ViewModel.SavedTeamMemberList[e.SenderItemView.Index];
        }

        #endregion

        #region Model events

        private void ViewModel_WrongCredentialsReceived(object sender, EventArgs e)
        {
            ShowMessage(Resource.String.log_in_wrong_credentials);
        }

        private void ViewModel_RequestPasswordResetResponseReceived(object sender, RequestPasswordResetResponseReceivedEventArgs e)
        {
            // Any status other than SentSuccessfully is reported as e-mail not found.
            ShowMessage(e.Status == RequestPasswordResetStatus.SentSuccessfully ? Resource.String.log_in_password_reset_sent : Resource.String.log_in_password_reset_email_not_found);
        }

        private void ViewModel_InvalidRepairShopResponseReceived(object sender, EventArgs e)
        {
            ShowMessage(Resource.String.log_in_invalid_account);
        }

        #endregion
    }
}
