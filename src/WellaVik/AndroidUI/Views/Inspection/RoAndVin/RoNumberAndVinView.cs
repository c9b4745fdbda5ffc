/*
 * Drives the vehicle reception step of an inspection: it binds the RO number, the scanned or typed
 * VIN, plates and KBA fields, buttons for audio, notes, consumer info and signatures, and optional
 * make, year and model pickers to an InspectionReceptionViewModel. Base-screen lifecycle overrides
 * find the controls, attach control and model handlers, and fill the controls from the view model;
 * property-change notifications then update single controls. Buttons that open another screen
 * preload it on touch down, then on Up either show it or cancel the preload when the gesture left
 * the button or an invalid-year popup is flagged. Field taps move input focus in the view model
 * and show a keyboard after a short delay, and selection popups are rebuilt on each tap and closed
 * first by back.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Views.InputMethods;
using App3.Controls.NavBars;
using WellaVik.Android.Common.Controls;
using WellaVik.Android.Common.Controls.Other;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Signature;
using WellaVik.UiController.ViewModels.Inspection.Reception;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Other;
using OrmTest;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin
{
    /// <summary>
    /// The layout fields are valid only between OnLoadLayoutParts and OnDestroyLayoutParts. Several
    /// handlers cast Context to HostActivity, so the screen must be hosted by one or those casts
    /// throw InvalidCastException.
    /// </summary>
    public class RoNumberAndVinView : ScreenBase<InspectionReceptionViewModel>
    {
        /// <summary>
        /// One flag shared by every preload-on-touch button. Only one gesture runs at a time, and
        /// each Up clears the flag, so the value never carries over to another button.
        /// </summary>
        private bool _PreloadHasBeenCancelled;

        /// <summary>
        /// Only forwards the context and the layout resource id to the base; every control is
        /// looked up later, in OnLoadLayoutParts.
        /// </summary>
        public RoNumberAndVinView(Context context)
            : base(context, Resource.Layout.cm_screen_selectRoNumberAndVin)
        {
        }

        #region Layout

        /// <summary>
        /// Host view for every popup on this screen: the wrong-year dialog and the three selection
        /// popups are all shown on it.
        /// </summary>
        private RelativeLayout rlRoot;

        private CmNavBarTextTitleText navBar;
        /// <summary>
        /// Its ScrollChanged handler hides the keyboards, and OnSetupStaticContent scrolls it back
        /// to the top after filling the sections.
        /// </summary>
        private CustomScrollView svContainer;

        /// <summary>
        /// RO field; whether it uses the big numeric keyboard or the system keyboard depends on
        /// UseCustomRoKeyboard, which is checked both in setup and when the field is tapped.
        /// </summary>
        private CmRowEditableVehicleReceptionInput etRoNumber;
        /// <summary>
        /// Preload-on-touch button for the VIN scanner; its caption and icon follow ScannedVin and
        /// ScannedVinLabel.
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnScanVin;
        /// <summary>
        /// Typed VIN field; tapping it can ask for confirmation before a scanned VIN or vehicle
        /// info is replaced.
        /// </summary>
        private CmRowEditableVehicleReceptionInput etTypedVin;
        private CmRowEditableVehicleReceptionInput etPlates;

        /// <summary>
        /// Shown and hidden together with etKba, based on ShowKba.
        /// </summary>
        private View vwKbaSeparator;
        private CmRowEditableVehicleReceptionInput etKba;

        /// <summary>
        /// These rows are touch-driven preload buttons; each has its own handler with the same
        /// Down/Up/Cancel/Move pattern.
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnAudio;
        private CmRowButtonCounterTitleNecessityArrow btnNotes;
        private CmRowButtonCounterTitleNecessityArrow btnConsumer;
        /// <summary>
        /// Its visibility always matches btnConsumer: both are set in the same chained assignment.
        /// </summary>
        private CmSeparatorView vwConsumerSeparator;
        private CmRowButtonCounterTitleNecessityArrow btnSignature;
        private CmRowButtonCounterTitleNecessityArrow btnDeliverySignature;

        /// <summary>
        /// Container for the make, year and model pickers; hidden as a whole when ShowVehicleInfo
        /// is false.
        /// </summary>
        private LinearLayout llVehicleDetails;
        private CmRowButtonCounterTitleNecessityArrow btnManufacturer;
        private CmRowButtonCounterTitleNecessityArrow btnYear;
        private CmRowButtonCounterTitleNecessityArrow btnModel;
        
        /// <summary>
        /// Base runs first, then each field is resolved from its resource id. Any control added to
        /// the Layout region needs a line here and a matching line in OnDestroyLayoutParts.
        /// </summary>
        public override void OnLoadLayoutParts()
        {
            base.OnLoadLayoutParts();
            this.SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);

            this.SetLayoutPart(ref navBar, Resource.Id.navBar);

            this.SetLayoutPart(ref svContainer, Resource.Id.svContainer);

            this.SetLayoutPart(ref etRoNumber, Resource.Id.etRoNumber);
            this.SetLayoutPart(ref btnScanVin, Resource.Id.btnScanVin);
            this.SetLayoutPart(ref etTypedVin, Resource.Id.etTypedVin);
            this.SetLayoutPart(ref etPlates, Resource.Id.etPlates);

            this.SetLayoutPart(ref vwKbaSeparator, Resource.Id.vwKbaSeparator);
            this.SetLayoutPart(ref etKba, Resource.Id.etKba);
            
            this.SetLayoutPart(ref btnAudio, Resource.Id.btnAudio);
            this.SetLayoutPart(ref btnNotes, Resource.Id.btnNotes);
            this.SetLayoutPart(ref btnConsumer, Resource.Id.btnConsumer);
            this.SetLayoutPart(ref vwConsumerSeparator, Resource.Id.vwConsumerSeparator);
            this.SetLayoutPart(ref btnSignature, Resource.Id.btnSignature);
            this.SetLayoutPart(ref btnDeliverySignature, Resource.Id.btnDeliverySignature);

            this.SetLayoutPart(ref llVehicleDetails, Resource.Id.llVehicleDetails);
            this.SetLayoutPart(ref btnManufacturer, Resource.Id.btnManufacturer);
            this.SetLayoutPart(ref btnYear, Resource.Id.btnYear);
            this.SetLayoutPart(ref btnModel, Resource.Id.btnModel);
        }

        /// <summary>
        /// Releases the same list of fields that OnLoadLayoutParts filled, after the base has
        /// released its own parts.
        /// </summary>
        public override void OnDestroyLayoutParts()
        {
            base.OnDestroyLayoutParts();
            this.DestroyLayoutPart(ref rlRoot);

            this.DestroyLayoutPart(ref navBar);

            this.DestroyLayoutPart(ref svContainer);

            this.DestroyLayoutPart(ref etRoNumber);
            this.DestroyLayoutPart(ref btnScanVin);
            this.DestroyLayoutPart(ref etTypedVin);
            this.DestroyLayoutPart(ref etPlates);

            this.DestroyLayoutPart(ref vwKbaSeparator);
            this.DestroyLayoutPart(ref etKba);
            
            this.DestroyLayoutPart(ref btnAudio);
            this.DestroyLayoutPart(ref btnNotes);
            this.DestroyLayoutPart(ref btnConsumer);
            this.DestroyLayoutPart(ref vwConsumerSeparator);
            this.DestroyLayoutPart(ref btnSignature);
            this.DestroyLayoutPart(ref btnDeliverySignature);

            this.DestroyLayoutPart(ref llVehicleDetails);
            this.DestroyLayoutPart(ref btnManufacturer);
            this.DestroyLayoutPart(ref btnYear);
            this.DestroyLayoutPart(ref btnModel);
        }

        #endregion Layout

        /// <summary>
        /// Fields and pickers use Click, while buttons that open another screen use Touch so they
        /// can preload on Down. There are no null checks here, so this must run after
        /// OnLoadLayoutParts has set the fields.
        /// </summary>
        public override void OnSubscribeControlEvents()
        {
            base.OnSubscribeControlEvents();
            // The back button uses Touch rather than Click so the previous screen can be preloaded
            // while the finger is still down.
            navBar.btnLeftButton.Touch += btnBack_Touch;
            navBar.btnRightButton.Click += btnDone_Click;
            svContainer.ScrollChanged += svContainer_ScrollChanged;


            etRoNumber.Click += etRoNumber_Click;
            btnScanVin.Touch += btnScanVin_Touch;
            etTypedVin.Click += etTypedVin_Click;
            etPlates.Click += etPlates_Click;
            etKba.Click += etKba_Click;
            
            btnManufacturer.Click += btnManufacturer_Click;
            btnYear.Click += btnYear_Click;
            btnModel.Click += btnModel_Click;

            btnAudio.Touch += btnAudio_Touch;
            btnNotes.Touch += btnNotes_Touch;
            btnConsumer.Touch += btnConsumer_Touch;
            btnSignature.Touch += btnSignature_Touch;
            btnDeliverySignature.Touch += BtnDeliverySignature_Touch;
        }

        /// <summary>
        /// Each removal mirrors an addition in OnSubscribeControlEvents; a new handler needs both
        /// lines or it stays attached.
        /// </summary>
        public override void OnUnsubscribeControlEvents()
        {
            base.OnUnsubscribeControlEvents();
            // Null checks allow unsubscribing after the layout parts are destroyed or before they
            // are loaded.
            if (navBar != null)
            {
                navBar.btnLeftButton.Touch -= btnBack_Touch;
                navBar.btnRightButton.Click -= btnDone_Click;
            }

            if (svContainer != null)
            {
                svContainer.ScrollChanged -= svContainer_ScrollChanged;
            }

            if (etRoNumber != null)
            {
                etRoNumber.Click -= etRoNumber_Click;
            }

            if (btnScanVin != null)
            {
                btnScanVin.Touch -= btnScanVin_Touch;
            }

            if (etTypedVin != null)
            {
                etTypedVin.Click -= etTypedVin_Click;
            }

            if (etPlates != null)
            {
                etPlates.Click -= etPlates_Click;
            }

            if (etKba != null)
            {
                etKba.Click -= etKba_Click;
            }

            if (btnManufacturer != null)
            {
                btnManufacturer.Click -= btnManufacturer_Click;
            }

            if (btnYear != null)
            {
                btnYear.Click -= btnYear_Click;
            }

            if (btnModel != null)
            {
                btnModel.Click -= btnModel_Click;
            }

            if (btnAudio != null)
            {
                btnAudio.Touch -= btnAudio_Touch;
            }

            if (btnNotes != null)
            {
                btnNotes.Touch -= btnNotes_Touch;
            }

            if (btnConsumer != null)
            {
                btnConsumer.Touch -= btnConsumer_Touch;
            }

            if (btnSignature != null)
            {
                btnSignature.Touch -= btnSignature_Touch;
            }

            if (btnDeliverySignature != null)
            {
                btnDeliverySignature.Touch -= BtnDeliverySignature_Touch;
            }
        }

        /// <summary>
        /// Two model events lead to UI actions: an invalid year opens the wrong-year popup, and an
        /// existing RO moves focus back to the RO field.
        /// </summary>
        public override void OnSubscribeModelEvents()
        {
            base.OnSubscribeModelEvents();
            this.ViewModel.InvalidYearValueEntered += ViewModel_InvalidYearValueEntered;
            this.ViewModel.InspectionWithExistingRoFound += ViewModel_InspectionWithExistingRoFound;
        }

        /// <summary>
        /// Unlike control unsubscription this has no null check, so a ViewModel must still be bound
        /// when it runs or the dereference throws.
        /// </summary>
        public override void OnUnsubscribeModelEvents()
        {
            base.OnUnsubscribeModelEvents();
            this.ViewModel.InvalidYearValueEntered -= ViewModel_InvalidYearValueEntered;
            this.ViewModel.InspectionWithExistingRoFound -= ViewModel_InspectionWithExistingRoFound;
        }

        /// <summary>
        /// Reads the current view model values once into the three sections; later changes arrive
        /// through OnViewModelPropertyChanged.
        /// </summary>
        public override void OnSetupStaticContent()
        {
            base.OnSetupStaticContent();
            SetupRoAndVinAndPlates();
            SetupAdditionalInformation();
            SetupVehicleInfo();

            // Every section is set up first, and then the scroll resets so the screen opens at the
            // top.
            svContainer.ScrollTo(x: 0, y: 0);
        }

        /// <summary>
        /// Warms the layouts of screens reachable from here, so opening them on tap is fast.
        /// </summary>
        public override void PreCacheNextScreens()
        {
            // Base first, then the layouts of the VIN scanner, recorder, notes, consumer and both
            // signature screens are preloaded through the host activity's ScreenManager.
            base.PreCacheNextScreens();
            ScreenManager screenManager = ((HostActivity)Context).ScreenManager;
            screenManager.PreloadScreenLayout(typeof(VinScannerViewModel));
            screenManager.PreloadScreenLayout(typeof(AudioRecorderViewModel));
            screenManager.PreloadScreenLayout(typeof(InspectionOtherNotesViewModel));
            screenManager.PreloadScreenLayout(typeof(ConsumerViewModel));
            screenManager.PreloadScreenLayout(typeof(SignatureViewModel));
            screenManager.PreloadScreenLayout(typeof(DeliverySignatureViewModel));
        }

        /// <summary>
        /// Each field holds the last selection popup it was shown with, so OnBackPressed can check
        /// IsShown and hide it. The handlers set it to null before every Show.
        /// </summary>
        private CmSingleSelectionAndAddCustomPopup _SelectManufacturerPopup;
        private CmSingleSelectionAndAddCustomPopup _SelectYearPopup;
        private CmSingleSelectionAndAddCustomPopup _SelectModelPopup;

        /// <summary>
        /// Back first closes whichever selection popup is open and cancels navigation. It reaches
        /// base only when no popup is shown. While the keyboard is up, base handles back before any
        /// popup is checked.
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            if (CmKeyboard.IsShown)
            {
                // With the keyboard up, the popups are not checked, so one back press never both
                // hides a keyboard and closes a popup here.
                base.OnBackPressed(e);
                return;
            }

            // Checked in the order make, model, year; only the first shown popup is hidden per
            // press.
            if (_SelectManufacturerPopup != null && _SelectManufacturerPopup.IsShown)
            {
                _SelectManufacturerPopup.Hide(false);
                // Cancelling the event keeps the screen in place after the popup is hidden.
                e.Cancel = true;
                return;
            }

            if (_SelectModelPopup != null && _SelectModelPopup.IsShown)
            {
                _SelectModelPopup.Hide(false);
                e.Cancel = true;
                return;
            }

            if (_SelectYearPopup != null && _SelectYearPopup.IsShown)
            {
                _SelectYearPopup.Hide(false);
                e.Cancel = true;
                return;
            }

            base.OnBackPressed(e);
        }

        /// <summary>
        /// Maps each property name to one control update. The names are string literals, so
        /// renaming a view model property silently stops its update; unknown names fall through
        /// with no action.
        /// </summary>
        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnViewModelPropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                // The label is refreshed here as well, because the label can change together with
                // the VIN.
                case "ScannedVin":
                    // ScannedVin can change the label too, so the caption is refreshed before the
                    // icon.
                    btnScanVin.Caption = ViewModel.ScannedVinLabel;
                    // The blue icon means there is no scanned VIN yet; the gray icon means one is
                    // already scanned.
                    btnScanVin.DefaultStateBitmapResourceId = string.IsNullOrEmpty(ViewModel.ScannedVin) ? Resource.Drawable.vin_blue : Resource.Drawable.vin_gray;
                    break;
                // A label-only change updates the caption without touching the icon.
                case "ScannedVinLabel":
                    btnScanVin.Caption = ViewModel.ScannedVinLabel;
                    break;
                case "AdditionalNotesCount":
                    // Only the notes counter has a live update; the audio counter and other
                    // additional-info rows are set once in SetupAdditionalInformation.
                    btnNotes.Counter = ViewModel.AdditionalNotesCount;
                    break;

                case "ShowVehicleInfo":
                    // Reruns the whole vehicle-info setup, which toggles llVehicleDetails and
                    // refreshes all three pickers.
                    SetupVehicleInfo();
                    break;

                #region Vehicle Info Data

                // The make icon is refreshed only here and in SetupVehicleInfo; there is no case
                // for IsManufacturerSelected alone, so it is read when the make string changes.
                case "ManufacturerString":
                    btnManufacturer.SelectedCaption = ViewModel.ManufacturerString;
                    MakeIcons.SetIconResourceIds(ViewModel.ManufacturerString, ViewModel.IsManufacturerSelected, btnManufacturer.imgCounter);
                    break;

                case "ModelString":
                    btnModel.SelectedCaption = ViewModel.ModelString;
                    break;

                case "YearString":
                    btnYear.SelectedCaption = ViewModel.YearString;
                    break;

                case "IsYearSelected":
                    // imgCounter.Selected carries the selected state for the year row; the model
                    // row is handled the same way below.
                    btnYear.imgCounter.Selected = ViewModel.IsYearSelected;
                    break;

                case "IsModelSelected":
                    btnModel.imgCounter.Selected = ViewModel.IsModelSelected;
                    break;

                case "CanSelectManufacturer":
                    // The Can* flags are inverted into IsDisabled, so CanSelectManufacturer false
                    // disables the row.
                    btnManufacturer.IsDisabled = !ViewModel.CanSelectManufacturer;
                    break;

                case "CanSelectModel":
                    btnModel.IsDisabled = !ViewModel.CanSelectModel;
                    break;

                case "CanSelectYear":
                    btnYear.IsDisabled = !ViewModel.CanSelectYear;
                    break;

                    #endregion Vehicle Info Data
            }
        }

        /// <summary>
        /// The big numeric keyboard is hidden only when shown, and focus is cleared first. The
        /// system keyboard is always asked to hide.
        /// </summary>
        protected override void HideAllKeyboards()
        {
            LogHelper.Info("Hiding soft keyboard");

            // The host activity owns the big numeric keyboard, so the cast is needed to query and
            // hide it.
            HostActivity context = (HostActivity)Context;
            if (context.IsBigBumericKeyboardShown())
            {
                // Focus is cleared first so no field model stays focused once the big keyboard
                // goes away; the null-conditional call tolerates a screen with no bound view
                // model.
                this.ViewModel?.SwitchInputFocusTo(null);
                context.HideBigBumericKeyboard();
            }
            // The system keyboard hide runs whether or not the big keyboard was shown.
            CmKeyboard.Hide();
        }

        #region Year Enter Error popup

        /// <summary>
        /// Passed by ref to ShowModal, which stores the popup it shows here.
        /// </summary>
        private YesNoDialoguePopup _WrongYearPopup;

        /// <summary>
        /// The popup field is nulled so ShowModal creates a fresh popup each time. The message is
        /// filled with the allowed min and max year.
        /// </summary>
        private void ViewModel_InvalidYearValueEntered(object sender, InspectionReceptionViewModel.WrongYearEventAgrs eventArgs)
        {
            _WrongYearPopup = null;
            // string.Format fills the message placeholders in order with MinYearValue then
            // MaxYearValue; for example 1980 and 2025 are put into the text as the allowed range.
            // The closed handler decides between reopening the year list and resetting the year.
            YesNoDialoguePopup.ShowModal(rlRoot, ref _WrongYearPopup,
                CmMessages.RoNumberAndVin.WrongYearPopup.Title,
                string.Format(CmMessages.RoNumberAndVin.WrongYearPopup.Message, eventArgs.MinYearValue, eventArgs.MaxYearValue),
                CmMessages.RoNumberAndVin.WrongYearPopup.SelectYearOption,
                CmMessages.VinScanner.Cancel,
                null,
                WrongYearPopupPopup_Closed);
        }

        private void WrongYearPopupPopup_Closed(object sender, PopupClosedEventArgs e)
        {
            // Cleared before acting on the result. ShowYearSelectionPopup returns early while this
            // flag is set, so the order matters.
            ViewModel.IsInvalidYearPopupShown = false;
            if (e.Result == PopupResult.Success)
            {
                // Success goes straight to the year list, so the rejected value can be replaced at
                // once.
                ShowYearSelectionPopup();
            }
            else
            {
                // Cancelling the wrong-year prompt drops the invalid year instead of leaving it on
                // the model.
                ViewModel.ResetYear();
            }
        }

        #endregion Year Enter Error popup

        #region Control Events

        /// <summary>
        /// Down preloads the previous screen with GoBack, Up hides keyboards and closes the screen
        /// or drops the preload, and Cancel drops it. This handler does not use
        /// _PreloadHasBeenCancelled.
        /// </summary>
        private void btnBack_Touch(object sender, View.TouchEventArgs e)
        {
            // Unused; kept from the touch pattern the other handlers share.
            View currentNavBar = (View)((Button)sender).Parent;
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // preload previous screen
                    ((HostActivity)Context).ScreenStack.PreloadPreviousScreen(
                        this, (Button)sender,
                        targetViewModel: null,
                        showScreenFlags: ShowScreenFlags.GoBack);
                    break;

                // Keyboards are hidden before the close is scheduled, so the delay chosen below
                // decides whether the transition waits for them.
                case MotionEventActions.Up:
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        // When the keyboard is up, closing waits 222 ms so it can hide before the
                        // screen transition; with no keyboard the screen closes at once.
                        uint delay = (uint)(CmKeyboard.IsShown ? 222 : 0);
                        // The close runs through the view model's delayed execution even when the
                        // delay is 0.
                        ViewModel.ExecuteAfterDelay(
                            delegate
                            {
                                ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this, true);
                            },
                            delay,
                            "btnBack_Touch");
                    }
                    else
                    {
                        // The back tap is blocked by the invalid-year popup, so the previous
                        // screen preloaded on Down is discarded.
                        IocHelper.Get<ScreenManager>().CancelPreload((Button)sender, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    // A cancelled gesture releases the previous screen that Down preloaded for
                    // this button.
                    IocHelper.Get<ScreenManager>().CancelPreload((Button)sender, true);
                    break;

                // Move is not checked here, so an Up after dragging off the back button still
                // closes the screen.
                case MotionEventActions.Move:
                default:
                    break;
            }
        }

        void btnDone_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();
            // Apply runs before the keyboards are hidden.
            ViewModel.Apply();
            HideAllKeyboards();
        }

        private void etRoNumber_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();
            ShowKeyboardForTxtRoNumber();
        }

        /// <summary>
        /// Down preloads the VIN scanner, Up shows it directly or through the rescan dialog, and
        /// Cancel or a Move outside the button cancels the preload. The gesture state lives in the
        /// shared _PreloadHasBeenCancelled flag.
        /// </summary>
        private void btnScanVin_Touch(object sender, View.TouchEventArgs e)
        {
            global::Android.Views.View parent = (global::Android.Views.View)((View)sender).Parent;
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // Cleared at the start of each gesture so a flag left from an earlier gesture
                    // cannot swallow this one's Up.
                    _PreloadHasBeenCancelled = false;
                    // preload screen on down
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(VinScannerViewModel), null, btnScanVin, ShowScreenFlags.OpenNew, null);
                    break;

                case MotionEventActions.Up:
                    // Set by a Move that left the button. The flag is cleared here, so it covers
                    // only the current gesture, and that Up opens nothing.
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    // Keyboards are hidden on every real tap, even when the invalid-year popup
                    // then blocks the scan.
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        // check if we need to show re-scan dialog
                        if (!ShowRescanVinDialog())
                        {
                            // if it was not shown - scan immediately
                            ScanVin();
                        }
                    }
                    else
                    {
                        // The blocked tap drops the scanner screen preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnScanVin, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnScanVin, true);
                    break;

                case MotionEventActions.Move:
                    {
                        // GetX and GetY are relative to the button, so inside means 0 to Width and
                        // 0 to Height. For a button 300 wide, x = 310 or x = -5 counts as outside;
                        // x = 300 exactly still counts as inside.
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnScanVin.Width)
                            || (y < 0)
                            || (y > btnScanVin.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            // Leaving the button bounds is treated as a cancel. The flag makes the
                            // later Up event a no-op, since that Up no longer means a tap.
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void etTypedVin_Click(object sender, EventArgs e)
        {
            // Keyboards are hidden before the popup check, so a blocked tap still closes them.
            LogHelper.LogUserActivity();
            HideAllKeyboards();
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            // if manualy, and scanned then ask before removing scanned vin
            if (!string.IsNullOrEmpty(ViewModel.ScannedVin) || ViewModel.IsVehicleInfoSet)
            {
                // check if not already shown
                if (!_EnterVinDialogHasShown)
                {
                    // Set before the dialog is shown so further taps while it is open do nothing;
                    // the callback clears it.
                    _EnterVinDialogHasShown = true;

                    // A scanned VIN takes priority: it selects the combined VIN and vehicle info
                    // message even when vehicle info is also set.
                    string message;
                    if (!string.IsNullOrEmpty(ViewModel.ScannedVin))
                    {
                        message = CmMessages.RoNumberAndVin.VinCodeAndVehicleInfoReentryConfirmation;
                    }
                    else if (ViewModel.IsVehicleInfoSet)
                    {
                        message = CmMessages.RoNumberAndVin.VehicleInfoReentryConfirmation;
                    }
                    else
                    {
                        message = string.Empty;
                    }
                    // The callback handles Yes and No the same way except for the value passed to
                    // EditVin: Yes starts over with an empty VIN, No keeps the current one. Both
                    // hide the big keyboard and show the system keyboard on the VIN field after
                    // 100 ms.
                    DialogInterop.ShowDialog(Context, null,
                        message,
                        x =>
                        {
                            if (x.Result == DialogResult.Yes)
                            {
                                ((HostActivity)Context).HideBigBumericKeyboard();
                                // The VIN is cleared before the delayed keyboard show is queued,
                                // so the field is empty when the keyboard appears.
                                this.ViewModel.EditVin(string.Empty); // remove scanned! - this at first line that ExecuteAfterDelay can be replaced for next

                                ViewModel.ExecuteAfterDelay(
                                    delegate
                                    {
                                        CmKeyboard.Show(etTypedVin.EditText);
                                    }, 100, "etTypedVin_Click");
                            }
                            else if (x.Result == DialogResult.No)
                            {
                                ((HostActivity)Context).HideBigBumericKeyboard();
                                // "No" keeps the current value for editing: the scanned VIN if
                                // there is one, otherwise the typed VIN.
                                this.ViewModel.EditVin(string.IsNullOrEmpty(ViewModel.ScannedVin) ? ViewModel.TypedVinFieldModel.Value : ViewModel.ScannedVin);

                                // Same 100 ms wait as the Yes branch, so the big keyboard is gone
                                // before the system keyboard opens.
                                ViewModel.ExecuteAfterDelay(
                                    delegate
                                    {
                                        CmKeyboard.Show(etTypedVin.EditText);
                                    }, 100, "etTypedVin_Click");
                            }
                            // Reset after any result, including a dismissal that is neither Yes
                            // nor No, so the dialog can appear again on the next tap.
                            _EnterVinDialogHasShown = false;
                        }, CmMessages.RoNumberAndVin.EnterNewVin, CmMessages.RoNumberAndVin.VinRescanEdit, CmMessages.RoNumberAndVin.VinRescanCancel);
                }
            }
            else
            {
                ((HostActivity)Context).HideBigBumericKeyboard();
                // if nothing scanned do in place
                this.ViewModel.EditVin(ViewModel.TypedVinFieldModel.Value);

                // The 100 ms delay lets the big numeric keyboard hide before the system keyboard
                // is requested for this field.
                ViewModel.ExecuteAfterDelay(
                    delegate
                    {
                        // The typed value stays in the field because EditVin is given the current
                        // TypedVinFieldModel value.
                        CmKeyboard.Show(etTypedVin.EditText);
                    }, 100, "etTypedVin_Click");
            }
        }
        /// <summary>
        /// Re-entry guard for the VIN confirmation dialog in etTypedVin_Click; true only while that
        /// dialog is open.
        /// </summary>
        public bool _EnterVinDialogHasShown;
        /// <summary>
        /// Re-entry guard for the rescan dialog; ShowRescanVinDialog sets it when showing and its
        /// callback clears it.
        /// </summary>
        private bool _RescanDialogShown;

        /// <summary>
        /// Unlike the VIN field, this returns on the invalid-year popup before logging, and hides
        /// only the big keyboard, not the system one. Focus moves to the plates model first, then
        /// the system keyboard opens after 100 ms.
        /// </summary>
        private void etPlates_Click(object sender, EventArgs e)
        {
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            LogHelper.LogUserActivity();

            ((HostActivity)Context).HideBigBumericKeyboard();

            // Focus moves to the plates field model before the keyboard appears, so input goes to
            // that model.
            ViewModel.SwitchInputFocusTo(ViewModel.PlatesFieldModel);

            ViewModel.ExecuteAfterDelay(
                delegate
                {
                    CmKeyboard.Show(etPlates.EditText);
                }, 100, "etPlates_Click");
        }

        /// <summary>
        /// Same sequence as etPlates_Click, applied to the KBA field model and edit text.
        /// </summary>
        private void etKba_Click(object sender, EventArgs e)
        {
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            LogHelper.LogUserActivity();

            ((HostActivity)Context).HideBigBumericKeyboard();

            ViewModel.SwitchInputFocusTo(ViewModel.KbaFieldModel);

            ViewModel.ExecuteAfterDelay(
                delegate
                {
                    CmKeyboard.Show(etKba.EditText);
                }, 100, "etKba_Click");
        }

        // manufacturer
        void btnManufacturer_Click(object sender, EventArgs eventArgs)
        {
            // Keyboards are hidden first, then the invalid-year flag blocks the popup; the logging
            // and hiding still happen on a blocked tap.
            LogHelper.LogUserActivity();
            HideAllKeyboards();
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            // The popup is rebuilt on every tap, with the current list and the current selection.
            _SelectManufacturerPopup = null;
            // The popup gets the current ManufacturerList and shows the current ManufacturerString
            // as selected.
            SingleSelectionAndAddCustomViewModel viewModel = new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments
            {
                NoItemsInfo = CmMessages.RoNumberAndVin.SelectMakePopup.NoMakesMessage,
                Items = ViewModel.ManufacturerList,
                SelectedCaption = ViewModel.ManufacturerString,
            });

            // The ref argument lets Show store the new popup in _SelectManufacturerPopup so back
            // can close it. Make and model popups take text input; the year popup takes numbers.
            CmSingleSelectionAndAddCustomPopup.Show(rlRoot, ref _SelectManufacturerPopup,
                CmMessages.RoNumberAndVin.SelectMakePopup.Title,
                CmMessages.SelectMakePopup.Hint,
                viewModel,
                delegate (object s1, PopupClosedEventArgs e1)
                {
                    // Only Success applies a choice; any other close leaves the make unchanged.
                    // The as cast passes null if the selected item is not a SelectableItemModel.
                    if (e1.Result == PopupResult.Success)
                    {
                        // Choosing a make goes through SetManufacturerManually rather than a plain
                        // property set.
                        ViewModel.SetManufacturerManually(e1.SelectedItem as SelectableItemModel);
                    }
                }
                , inputType: global::Android.Text.InputTypes.ClassText);
        }

        // year
        void btnYear_Click(object sender, EventArgs eventArgs)
        {
            // Logging, hiding keyboards and the invalid-year check all happen inside
            // ShowYearSelectionPopup.
            ShowYearSelectionPopup();
        }

        // model
        void btnModel_Click(object sender, EventArgs eventArgs)
        {
            LogHelper.LogUserActivity();
            HideAllKeyboards();
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            // Cleared so Show builds a new popup with the current ModelsList and ModelString.
            _SelectModelPopup = null;
            SingleSelectionAndAddCustomViewModel viewModel = new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments
            {
                NoItemsInfo = CmMessages.RoNumberAndVin.SelectModelPopup.NoModelMessage,
                Items = ViewModel.ModelsList,
                SelectedCaption = ViewModel.ModelString,
            });

            CmSingleSelectionAndAddCustomPopup.Show(rlRoot, ref _SelectModelPopup,
                CmMessages.RoNumberAndVin.SelectModelPopup.Title,
                CmMessages.RoNumberAndVin.SelectModelPopup.Hint,
                viewModel,
                delegate (object s1, PopupClosedEventArgs e1)
                {
                    if (e1.Result == PopupResult.Success)
                    {
                        // Unlike the make, the model is applied by assigning SelectedModel
                        // directly; any other close result keeps the old model.
                        ViewModel.SelectedModel = e1.SelectedItem as SelectableItemModel;
                    }
                }
                , inputType: global::Android.Text.InputTypes.ClassText);
        }

        private void btnAudio_Touch(object sender, View.TouchEventArgs e)
        {
            // Declared once but fetched again in Up, because Down and Up arrive as separate
            // handler calls and the local does not survive between them.
            ScreenManager screenManager = null;
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    // preload screen on down
                    screenManager = IocHelper.Get<ScreenManager>();
                    // With existing audio, the media list is preloaded; without it, the recorder
                    // opens directly and does not start recording by itself.
                    if (ViewModel.HasAudio)
                    {
                        // Opens the media list for this inspection type with SystemId 0, not as a
                        // search screen and without a back stack.
                        screenManager.PreloadScreen(typeof(InspectionTypesViewModel), new InspectionTypesViewModel.ConstructorArg
                        {
                            SystemType = OrmTest.ShortInspectionSystemInfoType.Media,
                            SystemId = 0,
                            SearchScreen = false,
                            BackStack = null,
                        }, btnAudio, ShowScreenFlags.OpenNew, null);
                    }
                    else
                    {
                        // The recorder is preloaded with StartRecordOnShow false.
                        screenManager.PreloadScreen(typeof(AudioRecorderViewModel), new AudioRecorderViewModel.ConstructorArg
                        {
                            StartRecordOnShow = false,
                        }, btnAudio, ShowScreenFlags.OpenNew, null);
                    }
                    break;

                case MotionEventActions.Up:
                    // Same cancel-flag rule as the scan button: a Move that left the button makes
                    // this Up a no-op.
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    LogHelper.LogUserActivity();
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        // The type of the preloaded screen, not HasAudio, decides whether the
                        // media list frame is added under it.
                        screenManager = IocHelper.Get<ScreenManager>();
                        // When the preloaded screen is the recorder, there is no audio yet. The
                        // media list frame is put under it so that going back from the recorder
                        // lands on the list. SetDirty makes the list reload in OnShow.
                        if (screenManager.PreloadedScreen is ItemDetails.Media.AudioRecorderView)
                        {
                            // add to the stack, no data - materials will refresh in OnShow
                            ((HostActivity)Context).ScreenStack.AddFrameOrMoveToTop(
                                 typeof(InspectionTypesViewModel),
                                 new InspectionTypesViewModel.ConstructorArg
                                 {
                                     SystemType = OrmTest.ShortInspectionSystemInfoType.Media,
                                     SystemId = 0,
                                     SearchScreen = false,
                                     BackStack = null,
                                     SetDirty = true,
                                 });
                        }
                        ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
                    }
                    else
                    {
                        // The blocked tap drops whichever audio screen was preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnAudio, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnAudio, true);
                    break;

                case MotionEventActions.Move:
                    {
                        // Same bounds test as the scan button, against btnAudio's Width and
                        // Height.
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnAudio.Width)
                            || (y < 0)
                            || (y > btnAudio.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void btnNotes_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // The flag is reset before keyboards are hidden and the notes screen
                    // preloaded.
                    _PreloadHasBeenCancelled = false;
                    // Unlike the other buttons, notes hides keyboards already on touch down,
                    // before the preload.
                    HideAllKeyboards();
                    // preload screen on down
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(InspectionOtherNotesViewModel), new InspectionOtherNotesViewModel.ConstructorArg
                    {
                        InspectionId = ViewModel.InspectionId,
                        IsReadonly = false
                    }, btnNotes, ShowScreenFlags.OpenNew, null);
                    // The notes screen is opened for the current InspectionId in editable mode.
                    break;

                case MotionEventActions.Up:
                    // A Move that left the button set this flag; this Up then only clears it.
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    LogHelper.LogUserActivity();
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
                    }
                    else
                    {
                        // The blocked tap drops the notes screen preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnNotes, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnNotes, true);
                    break;

                case MotionEventActions.Move:
                    {
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnNotes.Width)
                            || (y < 0)
                            || (y > btnNotes.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same pattern as the notes button without the keyboard hide on Down: preload the consumer
        /// screen for this inspection, editable, and show or cancel it on Up.
        /// </summary>
        private void btnConsumer_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    // preload screen on down
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(ConsumerViewModel), new ConsumerViewModel.ConstructorArg
                    {
                        InspectionId = ViewModel.InspectionId,
                        IsReadonly = false,
                    }, btnConsumer, ShowScreenFlags.OpenNew, null);
                    break;

                case MotionEventActions.Up:
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    LogHelper.LogUserActivity();
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
                    }
                    else
                    {
                        // The blocked tap drops the consumer screen preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnConsumer, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnConsumer, true);
                    break;

                case MotionEventActions.Move:
                    {
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnConsumer.Width)
                            || (y < 0)
                            || (y > btnConsumer.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same preload pattern, opening the signature screen for the current inspection in
        /// editable mode.
        /// </summary>
        private void btnSignature_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    // preload screen on down
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(SignatureViewModel), new SignatureViewModel.ConstructorArg
                    {
                        InspectionId = ViewModel.InspectionId,
                        IsReadonly = false,
                    }, btnSignature, ShowScreenFlags.OpenNew, null);
                    break;

                case MotionEventActions.Up:
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    LogHelper.LogUserActivity();
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
                    }
                    else
                    {
                        // The blocked tap drops the signature screen preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnSignature, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnSignature, true);
                    break;

                case MotionEventActions.Move:
                    {
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnSignature.Width)
                            || (y < 0)
                            || (y > btnSignature.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same preload pattern for the delivery signature screen; the button is only visible when
        /// ShowDeliverySignature is true.
        /// </summary>
        private void BtnDeliverySignature_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    // preload screen on down
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(DeliverySignatureViewModel), new DeliverySignatureViewModel.ConstructorArg
                    {
                        InspectionId = ViewModel.InspectionId,
                        IsReadonly = false,
                    }, btnDeliverySignature, ShowScreenFlags.OpenNew, null);
                    break;

                case MotionEventActions.Up:
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        break;
                    }
                    LogHelper.LogUserActivity();
                    HideAllKeyboards();

                    // actualy show screen
                    if (!ViewModel.IsInvalidYearPopupShown)
                    {
                        ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
                    }
                    else
                    {
                        // The blocked tap drops the delivery signature screen preloaded on Down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnDeliverySignature, true);
                    }
                    break;

                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(btnDeliverySignature, true);
                    break;

                case MotionEventActions.Move:
                    {
                        float x = e.Event.GetX();
                        float y = e.Event.GetY();
                        if ((x < 0)
                            || (x > btnDeliverySignature.Width)
                            || (y < 0)
                            || (y > btnDeliverySignature.Height))
                        {
                            _PreloadHasBeenCancelled = true;
                            goto case MotionEventActions.Cancel;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An inspection with this RO already exists, so focus returns to the RO field for
        /// correction.
        /// </summary>
        private void ViewModel_InspectionWithExistingRoFound(object sender, EventArgs e)
        {
            // Uses the same keyboard logic as tapping the RO field, including the invalid-year
            // check.
            this.ShowKeyboardForTxtRoNumber();
        }

        /// <summary>
        /// Any scroll hides the keyboards so they do not cover fields moving under them.
        /// </summary>
        private void svContainer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // HideAllKeyboards also clears input focus when the big numeric keyboard was shown.
            HideAllKeyboards();
        }

        #endregion Control Events

        #region Helper methods

        /// <summary>
        /// Clears input focus first so no field keeps editing state while the scanner screen is
        /// shown.
        /// </summary>
        private void ScanVin()
        {
            // Shows the screen preloaded on touch down, which for the scan button is the VIN
            // scanner.
            ViewModel.SwitchInputFocusTo(null);
            ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true, null, null);
        }

        /// <summary>
        /// Returns true when a confirmation dialog is open or has just been shown, and the caller
        /// must then not open the scanner itself. Returns false only when there is no VIN, typed or
        /// scanned, and no vehicle info.
        /// </summary>
        private bool ShowRescanVinDialog()
        {
            // Either VIN, scanned or typed, selects the combined message. For example ScannedVin
            // empty and typed value present gives the combined message; both empty with
            // IsVehicleInfoSet true gives the vehicle-info message; all empty returns false and
            // the caller scans at once.
            string message = string.Empty;
            if (!string.IsNullOrEmpty(ViewModel.ScannedVin) || !string.IsNullOrEmpty(ViewModel.TypedVinFieldModel.Value))
            {
                message = CmMessages.RoNumberAndVin.VinCodeAndVehicleInfoReentryConfirmation;
            }
            else if (ViewModel.IsVehicleInfoSet)
            {
                message = CmMessages.RoNumberAndVin.VehicleInfoReentryConfirmation;
            }
            else
            {
                return false;
            }

            // if all already shown
            if (_RescanDialogShown)
            {
                // The dialog already open will decide through its callback, so the caller must not
                // scan now.
                return true;
            }
            // Set before the dialog is shown so another Up while it is open takes the early return
            // above.
            _RescanDialogShown = true;

            DialogInterop.ShowDialog(Context, null,
                message,
                x =>
                {
                    // Only Yes leads to the scanner; any other result releases the preload.
                    if (x.Result == DialogResult.Yes)
                    {
                        // The delay lets the dialog dismiss before the preloaded scanner screen is
                        // shown.
                        ViewModel.ExecuteAfterDelay(ScanVin, 100, "ShowRescanVinDialog");
                    }
                    else
                    {
                        // Declining the rescan must release the scanner screen that was preloaded
                        // on touch down.
                        IocHelper.Get<ScreenManager>().CancelPreload(btnScanVin, true);
                    }
                    // Cleared after either result so the next scan tap can show the dialog again.
                    _RescanDialogShown = false;
                },
                CmMessages.RoNumberAndVin.VinRescanScan, null, CmMessages.RoNumberAndVin.VinRescanCancel);

            // The dialog is now open; the scanner opens only from its Yes callback.
            return true;
        }

        /// <summary>
        /// Shared by the year button and by the Success path of the wrong-year popup. It does
        /// nothing while the invalid-year popup is still flagged as shown.
        /// </summary>
        private void ShowYearSelectionPopup()
        {
            LogHelper.LogUserActivity();
            HideAllKeyboards();
            // This check follows hiding the keyboards, so a blocked call still closes them.
            if (ViewModel.IsInvalidYearPopupShown)
            {
                return;
            }

            // Cleared so Show builds a new popup with the current YearsList and YearString.
            _SelectYearPopup = null;
            SingleSelectionAndAddCustomViewModel viewModel = new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments
            {
                NoItemsInfo = CmMessages.RoNumberAndVin.SelectYearPopup.NoYearMessage,
                Items = ViewModel.YearsList,
                SelectedCaption = ViewModel.YearString,
            });

            // ClassNumber gives the popup a numeric keyboard, unlike the text input used for make
            // and model.
            CmSingleSelectionAndAddCustomPopup.Show(rlRoot, ref _SelectYearPopup,
                CmMessages.RoNumberAndVin.SelectYearPopup.Title,
                        CmMessages.RoNumberAndVin.SelectYearPopup.Hint,
                        viewModel,
                        delegate (object s1, PopupClosedEventArgs e1)
                        {
                            if (e1.Result == PopupResult.Success)
                            {
                                // A pick is assigned through SelectedYear; the view model may
                                // reject it and raise InvalidYearValueEntered, which reopens this
                                // flow through the wrong-year popup.
                                ViewModel.SelectedYear = e1.SelectedItem as SelectableItemModel;
                            }
                            else
                            {
                                // Closing the year popup without a pick also resets the year. This
                                // differs from make and model, where a cancel keeps the old value.
                                ViewModel.ResetYear();
                            }
                        }, inputType: InputTypes.ClassNumber);
        }

        /// <summary>
        /// The RO field shows a red asterisk when the RO is required and a green check otherwise,
        /// matching the Necessity set below.
        /// </summary>
        private void SetupRoAndVinAndPlates()
        {
            // ro number
            etRoNumber.HasNoTextImage = ViewModel.IsRoNumberRequired
                ? Resource.Drawable.red_asterisk_small
                : Resource.Drawable.green_check_small;
            // The field model carries the RO value and editing state; the same model is focused in
            // ShowKeyboardForTxtRoNumber.
            etRoNumber.FieldModel = ViewModel.RoNumberFieldModel;
            etRoNumber.Necessity = ViewModel.IsRoNumberRequired ? FieldNecessity.Required : FieldNecessity.Optional;
            // RO number is capped at 15 characters; plates are capped at 16.
            etRoNumber.MaxLength = 15;
            // Read from the user settings singleton; ShowKeyboardForTxtRoNumber reads it again, so
            // both places agree on which keyboard the RO field uses.
            if (OrmTest.UserSettingsLogic.Instance.UseCustomRoKeyboard)
            {
                // With the custom RO keyboard, the system soft keyboard must not pop up when the
                // field takes focus.
                JNIEnvHelper.TextViewSetSoftInputShownOnFocus(etRoNumber.EditText, false);
            }
            else
            {
                // With the system keyboard the RO field types capitals.
                etRoNumber.InputType = InputTypes.TextFlagCapCharacters;
            }
            if (!ViewModel.IsRoNumberInputAllowed)
            {
                // A disabled field gets a caption explaining that the number will come later
                // instead of being typed.
                etRoNumber.Enabled = false;
                // The caption tells the user the number is assigned later: by the DMS when it is
                // enabled, otherwise generically.
                etRoNumber.Caption = ViewModel.IsDmsEnabled ? CmMessages.RoNumberAndVin.DmsWillAssign : CmMessages.RoNumberAndVin.ToBeAssigned;
            }
            else
            {
                etRoNumber.Enabled = true;
            }

            // scan vin
            btnScanVin.DefaultStateBitmapResourceId = string.IsNullOrEmpty(ViewModel.ScannedVin) ? Resource.Drawable.vin_blue : Resource.Drawable.vin_gray;
            // Setup uses the same icon rule as the ScannedVin property-change case.
            btnScanVin.Caption = ViewModel.ScannedVinLabel;

            // typed vin
            etTypedVin.FieldModel = ViewModel.TypedVinFieldModel;
            etTypedVin.Necessity = FieldNecessity.Optional;
            // The VIN field types capitals; plates and KBA are set up the same way.
            etTypedVin.InputType = InputTypes.TextFlagCapCharacters;
            // A VIN is entered as at most 17 characters with no spaces; both filters replace any
            // earlier filters on the field.
            etTypedVin.EditText.SetFilters(new IInputFilter[] {
                new WellaVik.Android.Common.Helpers.CustomControlHelper.NoSpacesFilter(),
                new InputFilterLengthFilter(SettingsConstants.VinCodeCount)});

            // license plates
            etPlates.FieldModel = ViewModel.PlatesFieldModel;
            // Plates image reflects IsPlatesEmpty once at setup; there is no property-change case
            // for it.
            etPlates.Image = ViewModel.IsPlatesEmpty ? Resource.Drawable.emptyplates : Resource.Drawable.platesnumber;
            etPlates.Necessity = FieldNecessity.Optional;
            etPlates.InputType = InputTypes.TextFlagCapCharacters;
            etPlates.MaxLength = 16;

            // kba
            etKba.FieldModel = ViewModel.KbaFieldModel;
            // ShowKba hides or shows the KBA field and its separator together.
            vwKbaSeparator.Visibility = ViewModel.ShowKba ? ViewStates.Visible : ViewStates.Gone;
            etKba.Visibility = ViewModel.ShowKba ? ViewStates.Visible : ViewStates.Gone;
            etKba.Necessity = FieldNecessity.Optional;
            etKba.InputType = InputTypes.TextFlagCapCharacters;
        }

        private void SetupAdditionalInformation()
        {
            // Counters are filled from the view model at setup.
            btnAudio.Counter = ViewModel.AudioCount;
            btnNotes.Counter = ViewModel.AdditionalNotesCount;

            // When consumer info is hidden, its separator goes too, so no orphan line is left.
            if (ViewModel.ShowConsumerInformation)
            {
                btnConsumer.Visibility = vwConsumerSeparator.Visibility = ViewStates.Visible;
                // The blue icon marks empty consumer info; gray marks consumer info that is filled
                // in.
                btnConsumer.DefaultStateBitmapResourceId = ViewModel.IsConsumerInfoEmpty ? Resource.Drawable.consumer_info_blue : Resource.Drawable.consumer_info_gray;
            }
            else
            {
                btnConsumer.Visibility = vwConsumerSeparator.Visibility = ViewStates.Gone;
            }

            // HasSignature true selects the blue icon and false the gray one; the delivery
            // signature uses the same mapping below.
            btnSignature.DefaultStateBitmapResourceId = ViewModel.HasSignature ? Resource.Drawable.signature_srting_blue : Resource.Drawable.signature_srting_gray;
            // Visibility and icon of the delivery signature are set independently; the icon is set
            // even when the row is gone.
            btnDeliverySignature.Visibility = ViewModel.ShowDeliverySignature ? ViewStates.Visible : ViewStates.Gone;
            btnDeliverySignature.DefaultStateBitmapResourceId = ViewModel.HasDeliverySignature ? Resource.Drawable.signature_srting_blue : Resource.Drawable.signature_srting_gray;
        }

        private void SetupVehicleInfo()
        {
            // This can run from a property change or during setup; it does nothing when no view
            // model is bound.
            if (ViewModel == null)
            {
                return;
            }

            // When shown, every picker is refreshed from the view model: caption, enabled state
            // and selected marker.
            if (ViewModel.ShowVehicleInfo)
            {
                llVehicleDetails.Visibility = ViewStates.Visible;
                btnManufacturer.SelectedCaption = ViewModel.ManufacturerString;
                btnManufacturer.IsDisabled = !ViewModel.CanSelectManufacturer;
                btnYear.SelectedCaption = ViewModel.YearString;
                btnYear.imgCounter.Selected = ViewModel.IsYearSelected;
                btnYear.IsDisabled = !ViewModel.CanSelectYear;
                btnModel.SelectedCaption = ViewModel.ModelString;
                btnModel.IsDisabled = !ViewModel.CanSelectModel;
                btnModel.imgCounter.Selected = ViewModel.IsModelSelected;

                // The make icon is set last, from the same string and selection flag used by the
                // ManufacturerString case.
                MakeIcons.SetIconResourceIds(ViewModel.ManufacturerString, ViewModel.IsManufacturerSelected, btnManufacturer.imgCounter);
            }
            else
            {
                // Hiding the container hides all three pickers; their captions are not reset.
                llVehicleDetails.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// With the custom keyboard, the field gets the big numeric keyboard and the caret moves to
        /// the end. Otherwise the system keyboard is shown after a 100 ms delay, once the big
        /// keyboard is hidden. Focus moves before the invalid-year check in both branches.
        /// </summary>
        private void ShowKeyboardForTxtRoNumber()
        {
            if (OrmTest.UserSettingsLogic.Instance.UseCustomRoKeyboard)
            {
                // Both keyboards are hidden before focus moves, so the big keyboard is reopened
                // fresh for this field.
                HideAllKeyboards();
                // Focus moves even when the invalid-year check below then stops the keyboard.
                ViewModel.SwitchInputFocusTo(ViewModel.RoNumberFieldModel);

                if (ViewModel.IsInvalidYearPopupShown)
                {
                    return;
                }
                ((HostActivity)Context).ShowBigBumericKeyboard(etRoNumber.EditText, KeyboardView_KeyboardClosing);
                // For text "12345" the caret is set to 5, after the last character.
                if (!string.IsNullOrEmpty(etRoNumber.EditText.Text))
                {
                    // Places the caret after the last character so input appends. An empty field
                    // is skipped.
                    etRoNumber.EditText.SetSelection(etRoNumber.EditText.Text.Length, etRoNumber.EditText.Text.Length);
                }
            }
            else
            {
                // Focus moves before the invalid-year check here too.
                this.ViewModel.SwitchInputFocusTo(this.ViewModel.RoNumberFieldModel);

                ((HostActivity)Context).HideBigBumericKeyboard();
                if (ViewModel.IsInvalidYearPopupShown)
                {
                    return;
                }
                // The 100 ms delay matches the other fields that switch from the big keyboard to
                // the system keyboard.
                ViewModel.ExecuteAfterDelay(
                    delegate
                    {
                        CmKeyboard.Show(etRoNumber.EditText);
                    }, 100, "ShowKeyboardForTxtRoNumber");
            }
        }

        /// <summary>
        /// Called when the big numeric keyboard closes; it ends editing on the RO field model.
        /// </summary>
        private void KeyboardView_KeyboardClosing()
        {
            // The keyboard can close when no view model is bound; the check skips the update then.
            if (ViewModel != null)
            {
                ViewModel.RoNumberFieldModel.IsEditing = false;
            }
        }

        #endregion Helper methods
    }
}
