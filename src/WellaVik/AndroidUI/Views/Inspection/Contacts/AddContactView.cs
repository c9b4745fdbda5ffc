/*
 * Edits one report recipient of an AddContactViewModel. Each keystroke in the e-mail or phone
 * field is copied to the model only when it differs. Every model change re-reads CanSave to enable
 * or disable Save.
 */
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.UiController.ViewModels.Inspection.UploadNotifications;

namespace WellaVik.AndroidUI.Views.Inspection.Contacts
{
    /// <summary>
    /// A report recipient of an inspection: e-mail and phone; Save stores it and goes back.
    /// </summary>
    public class AddContactView : ScreenBase<AddContactViewModel>
    {
        private CmNavBarTextTitleText navBar;
        private EditText etEmail;
        private EditText etPhone;

        public AddContactView(Context context)
            : base(context, Resource.Layout.add_contact_view)
        {
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref etEmail, Resource.Id.etEmail);
            this.SetLayoutPart(ref etPhone, Resource.Id.etPhone);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            navBar.btnLeftButton.Click += (s, e) => Close();
            // Close follows Save with no check here; the button is kept disabled while CanSave is
            // false.
            navBar.btnRightButton.Click += (s, e) =>
            {
                ViewModel.Save();
                Close();
            };
            // A null model value counts as "", so an empty field over a null Email writes nothing.
            // The same check stops the text set in OnSetupStaticContent from being written
            // straight back.
            etEmail.TextChanged += (s, e) => { if (ViewModel != null && (ViewModel.Email ?? "") != etEmail.Text) ViewModel.Email = etEmail.Text; };
            etPhone.TextChanged += (s, e) => { if (ViewModel != null && (ViewModel.Phone ?? "") != etPhone.Text) ViewModel.Phone = etPhone.Text; };
        }

        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            if (ViewModel == null)
                return;
            etEmail.Text = ViewModel.Email;
            etPhone.Text = ViewModel.Phone;
            // The initial enabled state is set here; after that, OnViewModelPropertyChanged keeps
            // it current.
            navBar.btnRightButton.Enabled = ViewModel.CanSave;
        }

        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            // Any property name triggers this, since CanSave may depend on either field.
            navBar.btnRightButton.Enabled = ViewModel.CanSave;
        }
    }
}
