/*
 * Binds a consumer's contact form (first name, last name, email, mobile, landline) to a
 * ConsumerViewModelBase in both directions. Field edits are written into the view model, and
 * view-model property changes are copied back into the inputs. The host screen calls a fixed
 * lifecycle: load layout parts, set up static content, subscribe events, and later unsubscribe and
 * destroy. The nav bar buttons preload the previous screen on touch-down and close this screen on
 * touch-up, with Done saving first. Customer and vehicle search events from the view model open
 * selection popups, and back presses close any open popup first.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection.RoAndVin.Search;
using WellaVik.Android.Common.Controls;
using WellaVik.Android.Common.Controls.Other;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.Common;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;
using System;
using System.Linq;
using System.ComponentModel;
using App3.Controls.NavBars;
using App3.Helpers;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin
{
    /// <summary>
    /// Screen bound to ConsumerViewModelBase; the base class drives the lifecycle overrides below.
    /// </summary>
    public class ConsumerView : ScreenBase<ConsumerViewModelBase>
    {
        public ConsumerView(Context context) : base(context, Resource.Layout.ConsumerView) { }
        /// <summary>
        /// Root layout that anchors the customer and vehicle selection popups.
        /// </summary>
        private RelativeLayout rlRoot;
        private CustomLinearLayout cllKeyboardListener;
        private CmNavBarTextTitleText navBar;
        private ScrollView scrollViewContainer;
        private CmRowTextInputTextCheckmark inputFirstName;
        private CmRowTextInputTextCheckmark inputLastName;
        private CmRowTextInputTextCheckmark inputEmail;
        private CmRowTextInputTextCheckmark inputPhone;
        private CmRowTextInputTextCheckmark inputLandline;

        /// <summary>
        /// Sets enabled state, checkmark visibility, required or optional marks and initial text
        /// from the view model; expects OnLoadLayoutParts to have filled the fields first.
        /// </summary>
        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();

            navBar.btnRightButton.Enabled = ViewModel.IsSaveButtonEnabled;

            // In read-only mode every input is disabled with its checkmark hidden, and no
            // necessity is assigned.
            if (ViewModel.IsReadonly)
            {
                inputFirstName.IsEnabled = false;
                inputFirstName.IsCheckmarkVisible = false;

                inputLastName.IsEnabled = false;
                inputLastName.IsCheckmarkVisible = false;

                inputEmail.IsEnabled = false;
                inputEmail.IsCheckmarkVisible = false;

                inputPhone.IsEnabled = false;
                inputPhone.IsCheckmarkVisible = false;

                inputLandline.IsEnabled = false;
                inputLandline.IsCheckmarkVisible = false;
            }
            else
            {
                inputFirstName.IsEnabled = true;
                // The checkmark visibility is set to null rather than forced on or off.
                inputFirstName.IsCheckmarkVisible = null;
                // For example, IsNameRequired true gives FieldNecessity.Required and false gives
                // Optional, through GetNecessity.
                inputFirstName.Necessity = GetNecessity(ViewModel.IsNameRequired);

                inputLastName.IsEnabled = true;
                inputLastName.IsCheckmarkVisible = null;
                inputLastName.Necessity = GetNecessity(ViewModel.IsLastNameRequired);

                inputEmail.IsEnabled = true;
                inputEmail.IsCheckmarkVisible = null;
                inputEmail.Necessity = GetNecessity(ViewModel.IsEmailRequired);

                inputPhone.IsEnabled = true;
                inputPhone.IsCheckmarkVisible = null;
                inputPhone.Necessity = GetNecessity(ViewModel.IsMobileRequired);

                inputLandline.IsEnabled = true;
                inputLandline.IsCheckmarkVisible = null;
            }

            // Text is copied for all five inputs in both modes.
            inputFirstName.Text = ViewModel.FirstName;
            inputLastName.Text = ViewModel.LastName;
            inputEmail.Text = ViewModel.Email;
            inputPhone.Text = ViewModel.Mobile;
            inputLandline.Text = ViewModel.Landline;
        }

        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();

            // Each field is looked up by its layout id; the ids come from the layout passed to the
            // constructor.
            this.SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);
            this.SetLayoutPart(ref cllKeyboardListener, Resource.Id.cllKeyboardListener);
            this.SetLayoutPart(ref navBar, Resource.Id.navBar);
            this.SetLayoutPart(ref scrollViewContainer, Resource.Id.scrollViewContainer);
            this.SetLayoutPart(ref inputFirstName, Resource.Id.inputFirstName);
            this.SetLayoutPart(ref inputLastName, Resource.Id.inputLastName);
            this.SetLayoutPart(ref inputEmail, Resource.Id.inputEmail);
            this.SetLayoutPart(ref inputPhone, Resource.Id.inputPhone);
            this.SetLayoutPart(ref inputLandline, Resource.Id.inputLandline);
        }

        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();

            // Both nav buttons use Touch rather than Click so the down, up and cancel phases can
            // be handled separately.
            navBar.btnLeftButton.Touch += btnBack_Touch;
            navBar.btnRightButton.Touch += btnDone_Touch;

            inputFirstName.TextChanged += inputFirstName_TextChanged;
            inputLastName.TextChanged += inputLastName_TextChanged;
            inputEmail.TextChanged += inputEmail_TextChanged;
            // Mobile is pushed to the view model only when editing finishes, while the other
            // inputs update on every text change.
            inputPhone.EditFinished += inputPhone_EditFinished;
            inputLandline.TextChanged += inputLandline_TextChanged;

            // Every CmEditText under this view gets the Enter-key handler that moves focus to the
            // next input.
            var editTexts = this.GetDescendants().OfType<CmEditText>().ToList();
            foreach (var editText in editTexts)
            {
                editText.KeyPress += TxtTextInput_KeyPress;
                editText.CloseKeyboardOnEnterKey = false;
            }

            // This must follow the loop, which sets every found CmEditText to false; the landline
            // input alone closes the keyboard on Enter.
            inputLandline.txtTextInput.CloseKeyboardOnEnterKey = true;
        }

        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();

            // Descendants are looked up again here, so the handler is removed from whichever edit
            // texts exist at this point.
            var editTexts = this.GetDescendants().OfType<CmEditText>().ToList();
            foreach (var editText in editTexts)
            {
                editText.KeyPress -= TxtTextInput_KeyPress;
            }

            // Each layout part is null-checked before removing its handler.
            if (navBar != null)
            {
                navBar.btnLeftButton.Touch -= btnBack_Touch;
                navBar.btnRightButton.Touch -= btnDone_Touch;
            }

            if (inputFirstName != null)
            {
                inputFirstName.TextChanged -= inputFirstName_TextChanged;
            }

            if (inputLastName != null)
            {
                inputLastName.TextChanged -= inputLastName_TextChanged;
            }

            if (inputEmail != null)
            {
                inputEmail.TextChanged -= inputEmail_TextChanged;
            }

            if (inputPhone != null)
            {
                inputPhone.EditFinished -= inputPhone_EditFinished;
            }

            if (inputLandline != null)
            {
                inputLandline.TextChanged -= inputLandline_TextChanged;
            }
        }

        public override void OnDestroyLayoutParts()
        {
            this.DestroyLayoutPart(ref rlRoot);
            this.DestroyLayoutPart(ref cllKeyboardListener);
            this.DestroyLayoutPart(ref navBar);
            this.DestroyLayoutPart(ref scrollViewContainer);
            this.DestroyLayoutPart(ref inputFirstName);
            this.DestroyLayoutPart(ref inputLastName);
            this.DestroyLayoutPart(ref inputEmail);
            this.DestroyLayoutPart(ref inputPhone);

            base.OnDestroyLayoutParts();
        }

        /// <summary>
        /// The vehicle popup is checked before the customer popup; closing either consumes the back
        /// press through e.Cancel, so the screen stays open.
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            if (_SelectVehiclePopup != null && _SelectVehiclePopup.IsShown)
            {
                _SelectVehiclePopup.Cancel(false);
                e.Cancel = true;
            }
            else if (_SelectCustomerPopup != null && _SelectCustomerPopup.IsShown)
            {
                _SelectCustomerPopup.Cancel(false);
                e.Cancel = true;
            }
            else
            {
                base.OnBackPressed(e);
            }
        }

        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();

            // The search view model raises these events when a search returns more than one
            // vehicle or customer.
            ViewModel.CustomerVehicleSearchViewModel.MultipleVehiclesFoundEvent += Search_MultipleVehiclesFoundEvent;
            ViewModel.CustomerVehicleSearchViewModel.MultipleCustomersFoundEvent += Search_MultipleCustomersFoundEvent;
        }

        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();

            ViewModel.CustomerVehicleSearchViewModel.MultipleVehiclesFoundEvent -= Search_MultipleVehiclesFoundEvent;
            ViewModel.CustomerVehicleSearchViewModel.MultipleCustomersFoundEvent -= Search_MultipleCustomersFoundEvent;
        }

        /// <summary>
        /// Mirrors view-model changes into the nav bar and inputs; properties not listed here are
        /// ignored.
        /// </summary>
        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);

            if (e.PropertyName == nameof(ConsumerViewModelBase.IsSaveButtonEnabled))
            {
                navBar.btnRightButton.Enabled = ViewModel.IsSaveButtonEnabled;
            }
            else if (e.PropertyName == nameof(ConsumerViewModelBase.FirstName))
            {
                inputFirstName.Text = ViewModel.FirstName;
            }
            else if (e.PropertyName == nameof(ConsumerViewModelBase.LastName))
            {
                inputLastName.Text = ViewModel.LastName;
            }
            else if (e.PropertyName == nameof(ConsumerViewModelBase.Email))
            {
                inputEmail.Text = ViewModel.Email;
            }
            else if (e.PropertyName == nameof(ConsumerViewModelBase.Mobile))
            {
                inputPhone.Text = ViewModel.Mobile;
            }
            else if (e.PropertyName == nameof(ConsumerViewModelBase.Landline))
            {
                inputLandline.Text = ViewModel.Landline;
            }
        }

        public override bool CanShowRateAppDialog()
        {
            return false;
        }

        /// <summary>
        /// Maps a required flag onto the control's necessity marker.
        /// </summary>
        private FieldNecessity GetNecessity(bool isRequired)
        {
            return isRequired ? FieldNecessity.Required : FieldNecessity.Optional;
        }

        private void inputFirstName_TextChanged(object sender, EventArgs e)
        {
            ViewModel.FirstName = inputFirstName.Text;
        }

        private void inputLastName_TextChanged(object sender, EventArgs e)
        {
            ViewModel.LastName = inputLastName.Text;
        }

        private void inputEmail_TextChanged(object sender, EventArgs e)
        {
            ViewModel.Email = inputEmail.Text;
        }

        /// <summary>
        /// Runs on EditFinished, so partial mobile input does not reach the view model while
        /// typing.
        /// </summary>
        private void inputPhone_EditFinished(object sender, EventArgs e)
        {
            ViewModel.Mobile = inputPhone.Text;
        }

        private void inputLandline_TextChanged(object sender, EventArgs e)
        {
            ViewModel.Landline = inputLandline.Text;
        }

        /// <summary>
        /// Touch-down starts preloading the previous screen with GoBack; touch-up hides the
        /// keyboard and then closes this screen; cancel drops the preload started on touch-down.
        /// </summary>
        private void btnBack_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                ((HostActivity)Context).ScreenStack.PreloadPreviousScreen(this, (Button)sender, null, ShowScreenFlags.GoBack);
            }
            else if (e.Event.Action == MotionEventActions.Up)
            {
                LogHelper.LogUserActivity();

                // The close runs only after the keyboard is hidden; 222 is passed through to
                // HideThenAction.
                CmKeyboard.HideThenAction(() =>
                {
                    ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this);
                }, 222);
            }
            else if (e.Event.Action == MotionEventActions.Cancel)
            {
                IocHelper.Get<ScreenManager>().CancelPreload((Button)sender, true);
            }
        }

        /// <summary>
        /// Same touch flow as the back button, but it preloads with SaveAndGoBack and saves before
        /// closing.
        /// </summary>
        private void btnDone_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    ((HostActivity)Context).ScreenStack.PreloadPreviousScreen(this, (Button)sender, null, ShowScreenFlags.SaveAndGoBack);
                    break;
                case MotionEventActions.Up:
                    {
                        LogHelper.LogUserActivity();

                        CmKeyboard.HideThenAction(() =>
                        {
                            // The save runs on Model before the screen closes, inside the callback
                            // after the keyboard hides.
                            Model.Save();
                            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this);
                        });
                        break;
                    }
                case MotionEventActions.Cancel:
                    {
                        IocHelper.Get<ScreenManager>().CancelPreload((Button)sender, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// On Enter key-down, focus moves to the next visible, enabled CmEditText after the sender
        /// in descendant order. If the sender is the last one, the event is left unhandled so the
        /// control's own Enter behavior applies. Enter key-up leaves Handled untouched.
        /// </summary>
        private void TxtTextInput_KeyPress(object sender, View.KeyEventArgs e)
        {
            if (e.KeyCode == Keycode.Enter)
            {
                if (e.Event.Action == KeyEventActions.Down)
                {
                    // The list is rebuilt on each press, so inputs hidden or disabled later, such
                    // as in read-only mode, are skipped.
                    var allTextInputs = this.GetDescendants(x => x.Visibility == ViewStates.Visible && x.Enabled)
                        .OfType<CmEditText>()
                        .ToList();

                    // For example, with inputs A, B and C and sender B, SkipWhile stops at B,
                    // Skip(1) drops it and C is returned; with sender C the result is null.
                    var next = allTextInputs
                        .SkipWhile(x => x != sender)
                        .Skip(1)
                        .FirstOrDefault();

                    if (next != null)
                    {
                        // The keyboard is shown on the next input after a delay of 100 through the
                        // model, under the key "TxtTextInput_KeyPress". Nothing happens if Model
                        // is null.
                        Model?.ExecuteAfterDelay(() => CmKeyboard.Show(next), 100, "TxtTextInput_KeyPress");
                        e.Handled = true;
                    }
                }
            }
            else
            {
                // Keys other than Enter are explicitly left unhandled.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Holds the open customer popup so OnBackPressed can close it and a new search can replace
        /// it.
        /// </summary>
        private CmSelectCustomerPopup _SelectCustomerPopup;
        private void Search_MultipleCustomersFoundEvent(object sender, EventArgs e)
        {
            // Any popup still open from an earlier search is cancelled and cleared before a new
            // one is shown.
            if (_SelectCustomerPopup != null)
            {
                _SelectCustomerPopup.Cancel(false);
                _SelectCustomerPopup = null;
            }

            CmKeyboard.Hide();

            // The popup is anchored to rlRoot and written back into the field through ref. On
            // Success the chosen item becomes SelectedCustomer, and the as cast yields null for
            // any item of another type.
            CmSelectCustomerPopup.Show(rlRoot, ref _SelectCustomerPopup, ViewModel.CustomerVehicleSearchViewModel.Customers, (s1, e1) =>
            {
                if (e1.Result == PopupResult.Success)
                {
                    ViewModel.CustomerVehicleSearchViewModel.SelectedCustomer = e1.SelectedItem as CustomerItemViewModel;
                }
            });
        }

        /// <summary>
        /// Holds the open vehicle popup, used in the same way as the customer popup field.
        /// </summary>
        private CmSelectVehiclePopup _SelectVehiclePopup;
        private void Search_MultipleVehiclesFoundEvent(object sender, EventArgs e)
        {
            if (_SelectVehiclePopup != null)
            {
                _SelectVehiclePopup.Cancel(false);
                _SelectVehiclePopup = null;
            }

            CmKeyboard.Hide();

            // Lists the search's vehicles. On Success the choice is cast with as and stored as
            // SelectedVehicle; any other result leaves the selection unchanged.
            CmSelectVehiclePopup.Show(rlRoot, ref _SelectVehiclePopup, ViewModel.CustomerVehicleSearchViewModel.Vehicles, (s1, e1) =>
            {
                if (e1.Result == PopupResult.Success)
                {
                    ViewModel.CustomerVehicleSearchViewModel.SelectedVehicle = e1.SelectedItem as VehicleItemViewModel;
                }
            });
        }
    }
}
