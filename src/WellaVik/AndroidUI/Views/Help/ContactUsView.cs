/*
 * Binds the support form to its view model in both directions. The three text fields and the two
 * check boxes write into the model as the user edits. Every property change of the model is
 * written back through UpdateViews, which also sets whether Send is enabled and shows or hides the
 * loading panel. Sending is left to the model, and its RequestFinished event chooses one of three
 * messages for an info popup.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController;

namespace WellaVik.AndroidUI.Views.Help
{
    /// <summary>
    /// The message to support: e-mail, device, comments, whether the log and a database snapshot go
    /// with it; the outcome is told in a popup.
    /// </summary>
    public class ContactUsView : ScreenBase<ContactUsViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etEmail;
        private EditText etDevice;
        private EditText etComments;
        private CheckBox chkAttachLog;
        private CheckBox chkAttachSnapshot;
        private Button btnSend;
        private LoadingPanel vwLoadingPanel;
        private CmInfoPopup _InfoPopup;

        public ContactUsView(Context context)
            : base(context, Resource.Layout.contact_us_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            SetLayoutPart(ref navBar, Resource.Id.navBar);
            SetLayoutPart(ref etEmail, Resource.Id.etEmail);
            SetLayoutPart(ref etDevice, Resource.Id.etDevice);
            SetLayoutPart(ref etComments, Resource.Id.etComments);
            SetLayoutPart(ref chkAttachLog, Resource.Id.chkAttachLog);
            SetLayoutPart(ref chkAttachSnapshot, Resource.Id.chkAttachSnapshot);
            SetLayoutPart(ref btnSend, Resource.Id.btnSend);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += BtnBack_Click;
            etEmail.TextChanged += EditText_TextChanged;
            etDevice.TextChanged += EditText_TextChanged;
            etComments.TextChanged += EditText_TextChanged;
            chkAttachLog.Click += CheckBox_Click;
            chkAttachSnapshot.Click += CheckBox_Click;
            btnSend.Click += BtnSend_Click;
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            // This handler is removed again in OnUnsubscribeModelEvents. Without that removal, the
            // handler would pile up over repeated shows of a reused screen.
            ViewModel.RequestFinished += ViewModel_RequestFinished;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            ViewModel.RequestFinished -= ViewModel_RequestFinished;
        }

        /// <summary>
        /// The model's OnShow, which runs before this, fills the e-mail and device without telling.
        /// </summary>
        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            // Skipped while no model is attached, because UpdateViews reads ViewModel with no null
            // check.
            if (ViewModel != null)
                UpdateViews();
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Every property change refreshes every control. SetText leaves a field alone when its
            // text already matches, so the echo of the user's own keystroke does not reset the
            // cursor or fire TextChanged again.
            UpdateViews();
        }

        private void UpdateViews()
        {
            SetText(etEmail, ViewModel.UserEmail);
            SetText(etDevice, ViewModel.MobileDeviceType);
            SetText(etComments, ViewModel.Comments);
            chkAttachLog.Checked = ViewModel.AttachLog;
            chkAttachSnapshot.Checked = ViewModel.AttachSnapshot;
            // Disabled while IsLoading is true or CanSend is false. For example, CanSend true with
            // IsLoading true still leaves Send off.
            btnSend.Enabled = ViewModel.CanSend && !ViewModel.IsLoading;
            if (ViewModel.IsLoading)
                LoadingPanel.Show(this, ref vwLoadingPanel);
            else
                LoadingPanel.Hide(vwLoadingPanel, false);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this, true);
        }

        private void EditText_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // One handler serves all three fields, told apart by sender. Any sender other than the
            // e-mail and device fields is taken as the comments field.
            if (sender == etEmail)
                ViewModel.UserEmail = etEmail.Text;
            else if (sender == etDevice)
                ViewModel.MobileDeviceType = etDevice.Text;
            else
                ViewModel.Comments = etComments.Text;
        }

        /// <summary>
        /// The boxes follow the model, whatever the click did to them.
        /// </summary>
        private void CheckBox_Click(object sender, EventArgs e)
        {
            // Flips the model's own flag rather than reading the box's new Checked state. Any
            // sender other than chkAttachLog is taken as the snapshot box.
            if (sender == chkAttachLog)
                ViewModel.AttachLog = !ViewModel.AttachLog;
            else
                ViewModel.AttachSnapshot = !ViewModel.AttachSnapshot;
            UpdateViews();
        }

        private void BtnSend_Click(object sender, EventArgs e)
        {
            HideAllKeyboards();
            // Both the big numeric keyboard and CmKeyboard are closed before the model starts the
            // send.
            ViewModel.SendFeedback();
        }

        private void ViewModel_RequestFinished(object sender, RequestFinishedEventArgs e)
        {
            // Sent and InvalidEmail each get their own text, and any other reason falls to the
            // failure text. For example, Reason InvalidEmail shows contact_us_invalid_email with
            // an OK button and no title.
            var messageId = e.Reason == RequestFinishedReason.Sent ? Resource.String.contact_us_sent
                : e.Reason == RequestFinishedReason.InvalidEmail ? Resource.String.contact_us_invalid_email : Resource.String.contact_us_failed;
            CmInfoPopup.Show(this, ref _InfoPopup, null, Resources.GetString(messageId), Resources.GetString(Resource.String.ok), null);
        }
    }
}
