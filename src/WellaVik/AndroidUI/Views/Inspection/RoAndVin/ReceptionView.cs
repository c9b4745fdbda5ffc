/*
 * Drives the vehicle reception form on Android. It shows order, vehicle, customer, signature and
 * history sections, keeps their controls in step with a ReceptionViewModelBase, and turns user
 * input into view model calls, popups or screen transitions. The lifecycle runs in a fixed order:
 * OnLoadLayoutParts binds each control field by resource id, the subscribe overrides attach
 * control and view model handlers, OnSetupStaticContent pushes the current view model state into
 * the controls, and OnViewModelPropertyChanged updates single controls as values change. Row
 * buttons that open other screens preload the target on touch down and show it on release. The
 * view model's IsInvalidYearPopupShown flag blocks most actions while the wrong-year dialog is
 * open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using App3.Controls.NavBars;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Helpers;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media;
using WellaVik.Android.Common.Controls;
using WellaVik.Android.Common.Controls.RowButtons;
using static WellaVik.Android.Common.Helpers.CustomControlHelper;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Common;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.Models.Main;
using WellaVik.UiController.ViewModels.Base;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.Reception;
using WellaVik.UiController.ViewModels.Inspection.Reception.Search;
using WellaVik.UiController.ViewModels.Inspection.Signature;
using WellaVik.UiController.ViewModels.Inspection.Signature.TeamMember;
using WellaVik.UiController.ViewModels.Other;
using WellaVik.UiController.ViewModels.Warranties;
using WellaVik.AndroidUI.Views.Inspection.OrderHistory;
using OrmTest;

namespace WellaVik.AndroidUI.Views.Inspection.RoAndVin
{
    /// <summary>
    /// Binds to ReceptionViewModelBase through ScreenBase, so this.ViewModel is typed to that class
    /// and its nested CustomerVehicleSearchViewModel. Every popup is shown inside rlRoot, and every
    /// popup field is checked by OnBackPressed except _WrongYearPopup.
    /// </summary>
    public class ReceptionView : ScreenBase<ReceptionViewModelBase>
    {
        // Variables
        private bool _RescanDialogShown;

        /// <summary>
        /// Shared by all the touch handlers that preload a screen. Down sets it to false. A Move
        /// that leaves the button's bounds sets it to true and cancels the preload at once. Up
        /// checks it and clears it, so a release after dragging off the button opens nothing. Only
        /// one field exists, so only one gesture is tracked at a time.
        /// </summary>
        private bool _PreloadHasBeenCancelled;

        // Variables
        public bool _EnterVinDialogHasShown;
        // Variables
        private bool _IsKeyboardShown;

        /// <summary>
        /// Navigation bar
        /// </summary>
        private CmNavBarTextTitleText navBar;

        /// <summary>
        /// Root layout of the page
        /// </summary>
        private RelativeLayout rlRoot;

        /// <summary>
        /// Scrollable page container control
        /// </summary>
        private WellaVik.AndroidUI.Controls.Virtualized.CustomScrollView svContainer;

        /// <summary>
        /// Expandable and oollapsible order information panel
        /// </summary>
        private WellaVik.AndroidUI.Controls.CollapcePanel cpnlOrder;

        /// <summary>
        /// Used topresent specific early defined information sections inside the smart panel
        /// </summary>
        private WellaVik.AndroidUI.Controls.HeaderSectionCollapced hsOrder;

        /// <summary>
        /// Button to trigger the visit reasons selection page
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnReasons;

        /// <summary>
        /// Procedures separator line
        /// </summary>
        private global::Android.Views.View vwReasonsSeparator;

        /// <summary>
        /// Ro, tower, kba fields panel
        /// </summary>
        private CmRowEditableVehicleReceptionInput etRoNumber;

        /// <summary>
        /// Ro, tower, kba fields panel
        /// </summary>
        private CmRowEditableVehicleReceptionInput etTower;

        /// <summary>
        /// tower separator line
        /// </summary>
        private global::Android.Views.View vwTowerSeparator;

        /// <summary>
        /// Ro, tower, kba fields panel
        /// </summary>
        private CmRowEditableVehicleReceptionInput etKba;

        /// <summary>
        /// Triggers order types selection popup
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnOrderType;

        /// <summary>
        /// Order type separator line
        /// </summary>
        private global::Android.Views.View vwOrderTypeSeparator;

        /// <summary>
        /// Triggers date selection popup
        /// </summary>
        private CmDatePicker dpDate;

        /// <summary>
        /// Date and time selection controls
        /// </summary>
        private global::Android.Views.View vwDateSeparator;

        /// <summary>
        /// Triggers time selection popup
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnTime;

        /// <summary>
        /// Date and time selection controls
        /// </summary>
        private global::Android.Views.View vwTimeSeparator;

        /// <summary>
        /// button that opens audio panel
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnAudio;

        /// <summary>
        /// Audio separator line
        /// </summary>
        private global::Android.Views.View vwAudioSeparator;

        /// <summary>
        /// Additional notes row button
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnNotes;

        /// <summary>
        /// notes separator line
        /// </summary>
        private global::Android.Views.View vwNotesSeparator;

        /// <summary>
        /// Kba separator line
        /// </summary>
        private global::Android.Views.View vwKbaSeparator;

        /// <summary>
        /// Expandable and collapsible customer information panel
        /// </summary>
        private CollapcePanel cpnlCustomer;

        /// <summary>
        /// Used topresent specific early defined information sections inside the smart panel
        /// </summary>
        private HeaderSectionCollapced hsCustomer;

        /// <summary>
        /// Information about consumer
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnConsumer;

        /// <summary>
        /// Expandable and collapsible digital signatures panel
        /// </summary>
        private CollapcePanel cpnlDigitalSignatures;

        /// <summary>
        /// Used topresent specific early defined information sections inside the smart panel
        /// </summary>
        private HeaderSectionCollapced hsDigitalSignatures;

        /// <summary>
        /// Triggers client signature screen if needed
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnSignature;

        /// <summary>
        /// signature separator line
        /// </summary>
        private global::Android.Views.View vwSignatureSeparator;

        /// <summary>
        /// Triggers team member signature screem if needed
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnTeamMemberSignature;

        /// <summary>
        /// team member signature separator line
        /// </summary>
        private global::Android.Views.View vwTeamMemberSignatureSeparator;

        /// <summary>
        /// Triggers delivery signature screen if needed
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnDeliverySignature;

        /// <summary>
        /// Expandable and collapsible Vehicle information panel
        /// </summary>
        private CollapcePanel cpnlVehicle;

        /// <summary>
        /// Used topresent specific early defined information sections inside the smart panel
        /// </summary>
        private HeaderSectionCollapced hsVehicle;

        /// <summary>
        /// Requests information about manufacturer, model and year
        /// </summary>
        private LinearLayout llVehicleDetails;

        /// <summary>
        /// Triggers manufacturer selection popup
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnManufacturer;

        /// <summary>
        /// Triggers year selection popup
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnYear;

        /// <summary>
        /// Triggers model selection popup
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnModel;

        /// <summary>
        /// Text input for car mileage
        /// </summary>
        private CmRowEditableVehicleReceptionInput txtMileage;

        /// <summary>
        /// Triggers scanning for VIN number (if supported by hardware)
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnScanVin;

        /// <summary>
        /// Vin number paste field
        /// </summary>
        private CmRowEditableVehicleReceptionInput etTypedVin;

        /// <summary>
        /// Triggers scanning for Plates number (if supported by hardware) and DMS allowed
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnScanPlates;

        /// <summary>
        /// Plates number paste field and DMS allowed
        /// </summary>
        private CmRowEditableVehicleReceptionInput etPlates;

        /// <summary>
        /// Expandable and collapsible history panel
        /// </summary>
        private CollapcePanel cpnlHistory;

        /// <summary>
        /// Used topresent specific early defined information sections inside the smart panel
        /// </summary>
        private HeaderSectionCollapced hsHistory;

        /// <summary>
        /// Requests information about warranty and order history
        /// </summary>
        private LinearLayout llHistory;

        /// <summary>
        /// Triggers warranty screen
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnWarranty;
        /// <summary>
        /// Shown only when both the warranty row and the order history row are enabled;
        /// SetupHistorySection sets its visibility.
        /// </summary>
        private global::Android.Views.View vwHistorySeparator;
        /// <summary>
        /// Row that opens the order history screen for the current VIN. The screen is preloaded on
        /// touch down in BtnOrderHistory_Touch.
        /// </summary>
        private CmRowButtonCounterTitleNecessityArrow btnOrderHistory;
        /// <summary>
        /// Triggers select manufacturer popup
        /// </summary>
        private CmSingleSelectionAndAddCustomPopup _SelectManufacturerPopup;

        /// <summary>
        /// Triggers select year popup
        /// </summary>
        private CmSingleSelectionAndAddCustomPopup _SelectYearPopup;

        /// <summary>
        /// Triggers select model popup
        /// </summary>
        private CmSingleSelectionAndAddCustomPopup _SelectModelPopup;

        /// <summary>
        /// Triggers time selection popup
        /// </summary>
        private CmSelectItemPopup _SelectTimePopup;

        /// <summary>
        /// Triggers year validation error popup
        /// </summary>
        private YesNoDialoguePopup _WrongYearPopup;

        /// <summary>
        /// Visual effect while opening popups
        /// </summary>
        private LoadingPanel _loadingPanel;

        /// <summary>
        /// Triggers the reasons popup
        /// </summary>
        private CmSelectItemPopup _SelectReasonsPopup;

        /// <summary>
        /// Triggers the Order Type popup
        /// </summary>
        private CmSelectItemPopup _SelectOrderTypePopup;

        /// <summary>
        /// Error popup showing when an odrer/item can not be created
        /// </summary>
        private CmInfoPopup _ErrorPopup;

        /// <summary>
        /// Triggers the tower in use popup
        /// </summary>
        private CmInfoPopup _TowerInUsePopup;

        /// <summary>
        /// Triggers the validation error popup
        /// </summary>
        private CmInfoPopup _ValidationErrorPopup;

        /// <summary>
        /// Popup for customers selection
        /// </summary>
        private Search.CmSelectCustomerPopup _SelectCustomerPopup;

        /// <summary>
        /// Popup for vehciles selection
        /// </summary>
        private Search.CmSelectVehiclePopup _SelectVehiclePopup;

        // Constructors
        public ReceptionView(Context context) : base(context, Resource.Layout.Reception)
        {
         
        }

        // Overrides
        public override void OnLoadLayoutParts()
        {
            // The base class binds its own parts first, before this screen looks up its controls.
            base.OnLoadLayoutParts();

            // rlRoot hosts every popup and the loading panel in this class, so it is bound before
            // the rest.
            this.SetLayoutPart(ref this.rlRoot, Resource.Id.rlRoot);

            // Getting references to all predefined controlsthat also exist on all pages and setting their common properties
            this.SetLayoutPart(ref this.navBar, Resource.Id.navBar);
            // Each field bound here has a matching DestroyLayoutPart call in OnDestroyLayoutParts.
            // A new control needs an entry in both lists, and in the subscribe and unsubscribe
            // overrides if it raises events.
            this.SetLayoutPart(ref this.svContainer, Resource.Id.svContainer);
            this.SetLayoutPart(ref this.cpnlOrder, Resource.Id.cpnlOrder);
            this.SetLayoutPart(ref this.hsOrder, Resource.Id.hsOrder);
            this.SetLayoutPart(ref this.etTower, Resource.Id.etTower);
            this.SetLayoutPart(ref this.etRoNumber, Resource.Id.etRoNumber);
            this.SetLayoutPart(ref this.btnOrderType, Resource.Id.btnOrderType);
            this.SetLayoutPart(ref this.vwOrderTypeSeparator, Resource.Id.vwOrderTypeSeparator);
            this.SetLayoutPart(ref this.btnReasons, Resource.Id.btnReasons);
            this.SetLayoutPart(ref this.dpDate, Resource.Id.dpDate);
            this.SetLayoutPart(ref this.btnTime, Resource.Id.btnTime);
            this.SetLayoutPart(ref this.btnAudio, Resource.Id.btnAudio);
            this.SetLayoutPart(ref this.btnNotes, Resource.Id.btnNotes);
            this.SetLayoutPart(ref this.cpnlVehicle, Resource.Id.cpnlVehicle);
            this.SetLayoutPart(ref this.hsVehicle, Resource.Id.hsVehicle);
            // llVehicleDetails wraps the manufacturer, year and model rows. SetupVehicleInfo shows
            // or hides the whole group at once.
            this.SetLayoutPart(ref this.llVehicleDetails, Resource.Id.llVehicleDetails);
            this.SetLayoutPart(ref this.btnManufacturer, Resource.Id.btnManufacturer);
            this.SetLayoutPart(ref this.btnYear, Resource.Id.btnYear);
            this.SetLayoutPart(ref this.btnModel, Resource.Id.btnModel);
            this.SetLayoutPart(ref this.txtMileage, Resource.Id.txtMileage);
            // The scan button and the typed VIN field are separate controls. The scan button's
            // caption and icon come from ScannedVin, while the text field binds
            // TypedVinFieldModel.
            this.SetLayoutPart(ref this.btnScanVin, Resource.Id.btnScanVin);
            this.SetLayoutPart(ref this.etTypedVin, Resource.Id.etTypedVin);
            this.SetLayoutPart(ref this.btnScanPlates, Resource.Id.btnScanPlates);
            this.SetLayoutPart(ref this.etPlates, Resource.Id.etPlates);
			// vwKbaSeparator is bound with etKba because SetupRoAndVinAndPlates gives both the
			// same visibility from ShowKba.
			this.SetLayoutPart(ref this.vwKbaSeparator, Resource.Id.vwKbaSeparator);
            this.SetLayoutPart(ref this.etKba, Resource.Id.etKba);
            this.SetLayoutPart(ref this.cpnlCustomer, Resource.Id.cpnlCustomer);
            this.SetLayoutPart(ref this.hsCustomer, Resource.Id.hsCustomer);
            this.SetLayoutPart(ref this.btnConsumer, Resource.Id.btnConsumer);
            this.SetLayoutPart(ref this.cpnlDigitalSignatures, Resource.Id.cpnlDigitalSignatures);
            this.SetLayoutPart(ref this.hsDigitalSignatures, Resource.Id.hsDigitalSignatures);
            // The three signature rows each preload a different signature view model on touch.
            // Only the team member row has its own separator, which it shows and hides together
            // with the row.
            this.SetLayoutPart(ref this.btnSignature, Resource.Id.btnSignature);
            this.SetLayoutPart(ref this.btnTeamMemberSignature, Resource.Id.btnTeamMemberSignature);
            this.SetLayoutPart(ref this.vwTeamMemberSignatureSeparator, Resource.Id.vwTeamMemberSignatureSeparator);
            this.SetLayoutPart(ref this.btnDeliverySignature, Resource.Id.btnDeliverySignature);
            this.SetLayoutPart(ref this.vwAudioSeparator, Resource.Id.vwAudioSeparator);
            this.SetLayoutPart(ref this.vwDateSeparator, Resource.Id.vwDateSeparator);
            this.SetLayoutPart(ref this.vwNotesSeparator, Resource.Id.vwNotesSeparator);
            this.SetLayoutPart(ref this.vwTowerSeparator, Resource.Id.vwTowerSeparator);
            this.SetLayoutPart(ref this.vwReasonsSeparator, Resource.Id.vwReasonsSeparator);
            this.SetLayoutPart(ref this.vwSignatureSeparator, Resource.Id.vwSignatureSeparator);
            this.SetLayoutPart(ref this.vwTimeSeparator, Resource.Id.vwTimeSeparator);
            // The history container, its header and its content list are bound together.
            // SetupHistorySection controls their visibility from the view model's history flags.
            this.SetLayoutPart(ref this.cpnlHistory, Resource.Id.cpnlHistory);
            this.SetLayoutPart(ref this.llHistory, Resource.Id.llHistory);
            this.SetLayoutPart(ref this.hsHistory, Resource.Id.hsHistory);
            this.SetLayoutPart(ref this.vwHistorySeparator, Resource.Id.vwHistorySeparator);
            this.SetLayoutPart(ref this.btnWarranty, Resource.Id.btnWarranty);
            this.SetLayoutPart(ref this.btnOrderHistory, Resource.Id.btnOrderHistory);
        }

        /// <summary>
        /// Releases the same set of controls that OnLoadLayoutParts bound, one call per field.
        /// </summary>
        public override void OnDestroyLayoutParts()
        {
            // The base releases its own parts first, in the same order as in OnLoadLayoutParts.
            base.OnDestroyLayoutParts();

            // Each call takes the field by ref. The null checks in OnUnsubscribeControlEvents
            // guard against fields that are no longer set.
            this.DestroyLayoutPart(ref this.rlRoot);

            // The order matches OnLoadLayoutParts, which makes it easy to see that no bound
            // control is left out.
            this.DestroyLayoutPart(ref this.navBar);
            this.DestroyLayoutPart(ref this.svContainer);
            this.DestroyLayoutPart(ref this.cpnlOrder);
            this.DestroyLayoutPart(ref this.hsOrder);
            this.DestroyLayoutPart(ref this.etTower);
            this.DestroyLayoutPart(ref this.etRoNumber);
            this.DestroyLayoutPart(ref this.btnOrderType);
            this.DestroyLayoutPart(ref this.vwOrderTypeSeparator);
            this.DestroyLayoutPart(ref this.btnReasons);
            this.DestroyLayoutPart(ref this.dpDate);
            this.DestroyLayoutPart(ref this.btnTime);
            this.DestroyLayoutPart(ref this.btnAudio);
            this.DestroyLayoutPart(ref this.btnNotes);
            this.DestroyLayoutPart(ref this.cpnlVehicle);
            this.DestroyLayoutPart(ref this.hsVehicle);
            this.DestroyLayoutPart(ref this.llVehicleDetails);
            this.DestroyLayoutPart(ref this.btnManufacturer);
            this.DestroyLayoutPart(ref this.btnYear);
            this.DestroyLayoutPart(ref this.btnModel);
            this.DestroyLayoutPart(ref this.txtMileage);
            this.DestroyLayoutPart(ref this.btnScanVin);
            this.DestroyLayoutPart(ref this.etTypedVin);
            this.DestroyLayoutPart(ref this.btnScanPlates);
            this.DestroyLayoutPart(ref this.etPlates);
			this.DestroyLayoutPart(ref this.vwKbaSeparator);
            this.DestroyLayoutPart(ref this.etKba);
            this.DestroyLayoutPart(ref this.cpnlCustomer);
            this.DestroyLayoutPart(ref this.hsCustomer);
            this.DestroyLayoutPart(ref this.btnConsumer);
            this.DestroyLayoutPart(ref this.cpnlDigitalSignatures);
            this.DestroyLayoutPart(ref this.hsDigitalSignatures);
            this.DestroyLayoutPart(ref this.btnSignature);
            this.DestroyLayoutPart(ref this.btnTeamMemberSignature);
            this.DestroyLayoutPart(ref this.vwTeamMemberSignatureSeparator);
            this.DestroyLayoutPart(ref this.btnDeliverySignature);
            this.DestroyLayoutPart(ref this.vwAudioSeparator);
            this.DestroyLayoutPart(ref this.vwDateSeparator);
            this.DestroyLayoutPart(ref this.vwNotesSeparator);
            this.DestroyLayoutPart(ref this.vwTowerSeparator);
            this.DestroyLayoutPart(ref this.vwReasonsSeparator);
            this.DestroyLayoutPart(ref this.vwSignatureSeparator);
            this.DestroyLayoutPart(ref this.vwTimeSeparator);
            this.DestroyLayoutPart(ref this.cpnlHistory);
            this.DestroyLayoutPart(ref this.llHistory);
            this.DestroyLayoutPart(ref this.hsHistory);
            this.DestroyLayoutPart(ref this.vwHistorySeparator);
            this.DestroyLayoutPart(ref this.btnWarranty);
            this.DestroyLayoutPart(ref this.btnOrderHistory);
        }

        /// <summary>
        /// Subscribing this controller to the events published by other controls embedded in it
        /// </summary>
        public override void OnSubscribeControlEvents()
        {
            // Several rows use Touch instead of Click. Their handlers need Down to start a screen
            // preload, Move to cancel it when the finger leaves the row, and Up to show the
            // screen.
            base.OnSubscribeControlEvents();

            // The back button reacts to Down and Up separately, so that the previous screen can be
            // preloaded while the finger is still pressed.
            this.navBar.btnLeftButton.Touch += this.btnBack_Touch;
            // The right nav bar button commits the form through ViewModel.Apply.
            this.navBar.btnRightButton.Click += this.btnDone_Click;
            // Any scroll of the container closes both keyboards through HideAllKeyboards.
            this.svContainer.ScrollChanged += svContainer_ScrollChanged;
            this.btnReasons.Click += this.btnReasons_Click;
            this.hsOrder.Click += this.HsOrder_Click;
            this.hsVehicle.Click += this.HsVehicle_Click;
            this.hsCustomer.Click += this.HsCustomer_Click;
            // Tower and RO fields open a keyboard through ShowKeyboardForTxtTower and
            // ShowKeyboardForTxtRoNumber. Which keyboard opens depends on user settings.
            this.etTower.Click += this.EtTower_Click;
            this.etRoNumber.Click += this.etRoNumber_Click;
            // VIN and plate scanning use touch handlers so the scanner screens can be preloaded on
            // Down.
            this.btnScanVin.Touch += this.btnScanVin_Touch;
            this.etTypedVin.Click += this.etTypedVin_Click;
            this.btnScanPlates.Touch += this.btnScanPlates_Touch;
            this.etPlates.Click += this.etPlates_Click;
			 // The KBA and mileage subscriptions share one line. Both are removed in
			 // OnUnsubscribeControlEvents.
			 this.etKba.Click += this.etKba_Click;            this.txtMileage.Click += this.txtMileage_Click;
 			this.btnManufacturer.Click += this.btnManufacturer_Click;
            this.btnYear.Click += this.btnYear_Click;
            this.btnModel.Click += this.btnModel_Click;
            this.btnAudio.Touch += this.btnAudio_Touch;
            this.btnNotes.Touch += this.btnNotes_Touch;
            this.btnConsumer.Touch += this.btnConsumer_Touch;
            this.btnSignature.Touch += this.btnSignature_Touch;
            this.btnTeamMemberSignature.Touch += this.btnTeamMemberSignature_Touch;
            this.btnDeliverySignature.Touch += this.BtnDeliverySignature_Touch;
            this.btnTime.Click += this.BtnTime_Click;
            // Unlike the other rows, the date picker raises a value change. It is not a click, and
            // the new date is written straight into the view model.
            this.dpDate.SelectedDateChanged += this.DpDate_SelectedDateChanged;
            this.btnOrderType.Click += this.BtnOrderType_Click;
            this.btnWarranty.Touch += this.BtnWarranty_Touch;
            this.btnOrderHistory.Touch += this.BtnOrderHistory_Touch;
            // The history header is subscribed to Touch, unlike the other headers that use Click.
            // Its handler acts only on Up, so one tap toggles the panel once.
            this.hsHistory.Touch += this.HsHistory_Touch;
        }

        /// <summary>
        /// Unsubscribing this controller from the events published by other controls embedded in it
        /// </summary>
        public override void OnUnsubscribeControlEvents()
        {
            // Every removal is wrapped in a null check on the control field. Fields may already be
            // cleared, and a skipped check would throw when the event is removed.
            base.OnUnsubscribeControlEvents();

            if (this.btnReasons != null)
                this.btnReasons.Click -= this.btnReasons_Click;

            // One check on navBar covers both of its buttons.
            if (this.navBar != null)
            {
                this.navBar.btnLeftButton.Touch -= this.btnBack_Touch;
                this.navBar.btnRightButton.Click -= this.btnDone_Click;
            }
            // Removing handlers with the same method groups used in OnSubscribeControlEvents is
            // what detaches them. A lambda here would not match.
            if (this.svContainer!= null)
                this.svContainer.ScrollChanged -= this.svContainer_ScrollChanged;

            if (this.etRoNumber != null)
                this.etRoNumber.Click -= this.etRoNumber_Click;

            if (this.btnScanVin != null)
                this.btnScanVin.Touch -= this.btnScanVin_Touch;

            if (this.etTypedVin != null)
                this.etTypedVin.Click -= this.etTypedVin_Click;

            if (this.etPlates != null)
                this.etPlates.Click -= this.etPlates_Click;

            if (this.etKba != null)
                this.etKba.Click -= this.etKba_Click;

            if (this.btnManufacturer != null)
                this.btnManufacturer.Click -= this.btnManufacturer_Click;

            if (this.btnYear != null)
                this.btnYear.Click -= this.btnYear_Click;

            if (this.btnModel != null)
                this.btnModel.Click -= this.btnModel_Click;

            if (this.btnAudio != null)
                this.btnAudio.Touch -= this.btnAudio_Touch;

            if (this.btnNotes != null)
                this.btnNotes.Touch -= this.btnNotes_Touch;

            if (this.btnConsumer != null)
                this.btnConsumer.Touch -= this.btnConsumer_Touch;

            if (this.btnSignature != null)
                this.btnSignature.Touch -= this.btnSignature_Touch;

            if (this.btnDeliverySignature != null)
                this.btnDeliverySignature.Touch -= this.BtnDeliverySignature_Touch;

            if (this.btnTime != null)
                this.btnTime.Click -= this.BtnTime_Click;

            if (this.dpDate != null)
                this.dpDate.SelectedDateChanged -= this.DpDate_SelectedDateChanged;

            if (this.btnOrderType != null)
                this.btnOrderType.Click -= this.BtnOrderType_Click;
            
            if (this.btnWarranty != null)
                this.btnWarranty.Touch -= this.BtnWarranty_Touch;

            if (this.btnOrderHistory != null)
                this.btnOrderHistory.Touch -= this.BtnOrderHistory_Touch;

            if (this.btnTeamMemberSignature != null)
                this.btnTeamMemberSignature.Touch -= this.btnTeamMemberSignature_Touch;

            if (this.etTower != null)
                this.etTower.Click -= this.EtTower_Click;

            if (this.txtMileage != null)
                this.txtMileage.Click -= this.txtMileage_Click;

            if (this.btnScanPlates != null)
                this.btnScanPlates.Touch -= this.btnScanPlates_Touch;

            // The section headers are detached last. Their handlers only toggle panels and use no
            // view model state.
            if (this.hsOrder != null)
                this.hsOrder.Click -= this.HsOrder_Click;

            if (this.hsVehicle != null)
                this.hsVehicle.Click -= this.HsVehicle_Click;

            if (this.hsCustomer != null)
                this.hsCustomer.Click -= this.HsCustomer_Click;

            if (this.hsHistory != null)
                this.hsHistory.Touch -= this.HsHistory_Touch;
        }

        /// <summary>
        /// Subscribe this controller to the events published by its view model
        /// </summary>
        public override void OnSubscribeModelEvents()
        {
            // Each event subscribed here opens a popup, moves focus or closes the screen. The
            // matching removal must stay in OnUnsubscribeModelEvents so that a reused view model
            // does not call into a detached view.
            base.OnSubscribeModelEvents();

            this.ViewModel.InvalidYearValueEntered += ViewModel_InvalidYearValueEntered;
            // When the view model finds an existing inspection for the entered RO, the handler
            // moves focus back to the RO field.
            this.ViewModel.InspectionWithExistingRoFound += this.ViewModel_InspectionWithExistingRoFound;

            // OrderCreated closes the screen through ShowCreatedInspection. OrderCreateFailed
            // shows the server error text in _ErrorPopup.
            this.ViewModel.OrderCreated += this.ViewModel_OrderCreatedEvent;
            this.ViewModel.OrderCreateFailed += this.ViewModel_OrderCreateErrorEvent;
            this.ViewModel.TowerWithExistingRoFound += this.ViewModel_TowerWithExistingRoFound;
            // The Cmos and Dms not-found events both reuse the _TowerInUsePopup field, so
            // OnBackPressed dismisses them through the same check.
            this.ViewModel.VehicleInfoNotFoundInCmos += this.ViewModel_VehicleInfoNotFoundInCmos;
            this.ViewModel.VehicleInfoNotFoundInDms += this.ViewModel_VehicleInfoNotFoundInDms;
            this.ViewModel.ValidationFailed += this.ViewModel_ValidationFailed;
            // These two events come from the nested search view model, not from
            // ReceptionViewModelBase itself. They open the vehicle or customer picker when a
            // search returns more than one match.
            this.ViewModel.CustomerVehicleSearchViewModel.MultipleVehiclesFoundEvent += Search_MultipleVehiclesFoundEvent;
            this.ViewModel.CustomerVehicleSearchViewModel.MultipleCustomersFoundEvent += Search_MultipleCustomersFoundEvent;
        }

        /// <summary>
        /// Unsubscribing this controller from the events published by its view model
        /// </summary>
        public override void OnUnsubscribeModelEvents()
        {
            // Mirrors OnSubscribeModelEvents. It reads ViewModel and
            // CustomerVehicleSearchViewModel without null checks, so both must still be set when
            // it runs.
            base.OnUnsubscribeModelEvents();

            this.ViewModel.InvalidYearValueEntered -= ViewModel_InvalidYearValueEntered;
            this.ViewModel.InspectionWithExistingRoFound -= this.ViewModel_InspectionWithExistingRoFound;
            this.ViewModel.OrderCreated -= this.ViewModel_OrderCreatedEvent;
            this.ViewModel.OrderCreateFailed -= this.ViewModel_OrderCreateErrorEvent;
            this.ViewModel.TowerWithExistingRoFound -= this.ViewModel_TowerWithExistingRoFound;
            this.ViewModel.VehicleInfoNotFoundInCmos -= this.ViewModel_VehicleInfoNotFoundInCmos;
            this.ViewModel.VehicleInfoNotFoundInDms -= this.ViewModel_VehicleInfoNotFoundInDms;
            this.ViewModel.ValidationFailed -= this.ViewModel_ValidationFailed;
            this.ViewModel.CustomerVehicleSearchViewModel.MultipleVehiclesFoundEvent -= Search_MultipleVehiclesFoundEvent;
            this.ViewModel.CustomerVehicleSearchViewModel.MultipleCustomersFoundEvent -= Search_MultipleCustomersFoundEvent;
        }

        /// <summary>
        /// Setup controls and inital state of the page and the components
        /// </summary>
        public override void OnSetupStaticContent()
        {
            // The base setup runs before this screen fills its own controls.
            base.OnSetupStaticContent();

            // Each setup method reads the current view model state and writes it to one part of
            // the form. OnViewModelPropertyChanged calls SetupAppointment, SetupVehicleInfo,
            // SetupHistorySection and ShowConsumerInformation again when the related properties
            // change.
            this.SetupAppointment();
            this.SetupRoAndVinAndPlates();
            this.SetupAdditionalInformation();
            this.SetupVehicleInfo();
            this.SetupHistorySection();

            // The loading panel is synced here as well as in the IsLoading case of
            // OnViewModelPropertyChanged. That case only fires on a change, so a view model that
            // is already loading when the screen is set up would otherwise show no panel.
            if (this.ViewModel.IsLoading)
                LoadingPanel.Show(this.rlRoot, ref _loadingPanel);
            else
                LoadingPanel.Hide(this._loadingPanel);

            // The container is scrolled to the top, so a reused screen opens at its first section
            // and not at the last scroll position.
            this.svContainer.ScrollTo(0, 0);

        }

        /// <summary>
        /// Precaches all the next screens in the background to smooth transitions
        /// </summary>
        public override void PreCacheNextScreens()
        {
            // The base screens are precached first.
            base.PreCacheNextScreens();

            // Preloads the layouts of six follow-up screens through the host activity's
            // ScreenManager. The plate scanner, team member signature, warranty, order history and
            // inspection types screens are not listed here. Their touch handlers preload them on
            // Down instead.
            var screenManager = ((HostActivity)Context).ScreenManager;
            screenManager.PreloadScreenLayout(typeof(VinScannerViewModel));
            screenManager.PreloadScreenLayout(typeof(AudioRecorderViewModel));
            screenManager.PreloadScreenLayout(typeof(InspectionOtherNotesViewModel));
            screenManager.PreloadScreenLayout(typeof(ConsumerViewModel));
            screenManager.PreloadScreenLayout(typeof(SignatureViewModel));
            screenManager.PreloadScreenLayout(typeof(DeliverySignatureViewModel));
        }

        /// <summary>
        /// Handle the case where the back button pressed
        /// </summary>
        public override void OnBackPressed(CancelEventArgs e)
        {
            // While CmKeyboard is up, the base class handles back and this method returns at once,
            // so no popup is closed in the same press.
            if (CmKeyboard.IsShown)
            {
                base.OnBackPressed(e);
                return;
            }

            // Popups are checked in a fixed order. The first one that is shown is cancelled, and
            // e.Cancel is set so the screen itself stays open. Only when none is shown does the
            // base class handle back.
            if (this._SelectManufacturerPopup != null && this._SelectManufacturerPopup.IsShown)
            {
                this._SelectManufacturerPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectModelPopup != null && this._SelectModelPopup.IsShown)
            {
                this._SelectModelPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectYearPopup != null && this._SelectYearPopup.IsShown)
            {
                this._SelectYearPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            // The vehicle and customer pickers come from the search view model events. They are
            // dismissed before the info popups that follow.
            if (this._SelectVehiclePopup != null && this._SelectVehiclePopup.IsShown)
            {
                this._SelectVehiclePopup?.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectCustomerPopup != null && this._SelectCustomerPopup.IsShown)
            {
                this._SelectCustomerPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._ValidationErrorPopup != null && this._ValidationErrorPopup.IsShown)
            {
                this._ValidationErrorPopup.Cancel(false);
                e.Cancel = true;
                return;
            }
            // The same _TowerInUsePopup field also holds the vehicle-info-not-found popups, so
            // this branch dismisses those as well.
            if (this._TowerInUsePopup != null && this._TowerInUsePopup.IsShown)
            {
                this._TowerInUsePopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._ErrorPopup != null && this._ErrorPopup.IsShown)
            {
                this._ErrorPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectReasonsPopup != null && this._SelectReasonsPopup.IsShown)
            {
                this._SelectReasonsPopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectOrderTypePopup != null && this._SelectOrderTypePopup.IsShown)
            {
                this._SelectOrderTypePopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            if (this._SelectTimePopup != null && this._SelectTimePopup.IsShown)
            {
                this._SelectTimePopup.Cancel(false);
                e.Cancel = true;
                return;
            }

            // Reached only when no keyboard or tracked popup is shown.
            base.OnBackPressed(e);
        }

        /// <summary>
        /// Handle the case when somne values have been changed in the view model in background and the screen should reflect this change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Maps view model property names to single control updates. The early cases match
            // string literals and the later ones use nameof, so a renamed property stops updating
            // its control only in the literal cases.
            base.OnViewModelPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // A null AppointmentDetails is ignored and leaves the controls as they are. A
                // non-null value refreshes the whole appointment block.
                case "AppointmentDetails":
                    if (this.ViewModel.AppointmentDetails != null)
                        this.SetupAppointment();
                    break;

                case "ReasonsCaption":
                    this.btnReasons.Caption = this.ViewModel.ReasonsCaption;
                    break;

                // Date and time each have a caption property and a selected flag. The flag drives
                // the Selected state of the row's imgCounter.
                case "SelectedDeliveryDateString":
                    dpDate.SelectedCaption = this.ViewModel.SelectedDeliveryDateString;
                    break;

                case "IsDeliveryDateSelected":
                    dpDate.imgCounter.Selected = this.ViewModel.IsDeliveryDateSelected;
                    break;

                case "SelectedDeliveryTimeString":
                    btnTime.SelectedCaption = this.ViewModel.SelectedDeliveryTimeString;
                    break;

                case "IsDeliveryTimeSelected":
                    btnTime.imgCounter.Selected = this.ViewModel.IsDeliveryTimeSelected;
                    break;

                // Shows or hides the overlay in rlRoot. The panel instance is kept in
                // _loadingPanel through the ref argument, so Hide later gets the same instance.
                case "IsLoading":
                    if (this.ViewModel.IsLoading)
                        LoadingPanel.Show(this.rlRoot, ref _loadingPanel);
                    else
                        LoadingPanel.Hide(this._loadingPanel);
                    break;

                // A VIN change updates both the caption and the icon. An empty or null ScannedVin
                // gives the plain camera icon, any other value gives the finish icon.
                case "ScannedVin":
                    btnScanVin.Caption = this.ViewModel.ScannedVinLabel;
                    btnScanVin.DefaultStateBitmapResourceId = string.IsNullOrEmpty(this.ViewModel.ScannedVin) ? Resource.Drawable.ic_camera_white_18dp :
                        Resource.Drawable.ic_camera_finish_white_18dp;
                    break;

                case "ScannedVinLabel":
                    btnScanVin.Caption = this.ViewModel.ScannedVinLabel;
                    break;

                case "AdditionalNotesCount":
                    btnNotes.Counter = ViewModel.AdditionalNotesCount;
                    break;

                // The view model only signals here. ShowConsumerInformation reads the current
                // flags again instead of using a value from the event.
                case "ShowConsumerInformation":
                    this.ShowConsumerInformation();
                    break;

                // Any change of ShowVehicleInfo reruns the full vehicle setup. That covers both
                // hiding the group and filling it when it appears.
                case "ShowVehicleInfo":
                    this.SetupVehicleInfo();
                    break;

                // The manufacturer icon is chosen from the manufacturer text and its selected flag
                // by MakeIcons, and it is set on the row's imgCounter.
                case "ManufacturerString":
                    this.btnManufacturer.SelectedCaption = this.ViewModel.ManufacturerString;
                    MakeIcons.SetIconResourceIds(this.ViewModel.ManufacturerString, this.ViewModel.IsManufacturerSelected, this.btnManufacturer.imgCounter);
                    break;

                case "ModelString":
                    this.btnModel.SelectedCaption = this.ViewModel.ModelString;
                    break;

                case "YearString":
                    this.btnYear.SelectedCaption = this.ViewModel.YearString;
                    break;

                case "IsYearSelected":
                    this.btnYear.imgCounter.Selected = this.ViewModel.IsYearSelected;
                    break;

                case "IsModelSelected":
                    this.btnModel.imgCounter.Selected = this.ViewModel.IsModelSelected;
                    break;

                // The Can* properties map to IsDisabled as their inverse. For example,
                // CanSelectModel false gives btnModel.IsDisabled true.
                case "CanSelectManufacturer":
                    this.btnManufacturer.IsDisabled = !this.ViewModel.CanSelectManufacturer;
                    break;

                case "CanSelectModel":
                    this.btnModel.IsDisabled = !this.ViewModel.CanSelectModel;
                    break;

                case "CanSelectYear":
                    this.btnYear.IsDisabled = !this.ViewModel.CanSelectYear;
                    break;

                case "CanEditDeliveryTime":
                    this.btnTime.IsDisabled = !this.ViewModel.CanEditDeliveryTime;
                    break;

                case nameof(ViewModel.OrderTypeString):
                    this.btnOrderType.SelectedCaption = this.ViewModel.OrderTypeString;
                    break;

                case nameof(ViewModel.IsOrderTypeSelected):
                    this.btnOrderType.imgCounter.Selected = this.ViewModel.IsOrderTypeSelected;
                    break;

                // The order type row is switched through Enabled, not IsDisabled as the other rows
                // are. SetupAppointment uses the same property.
                case nameof(ViewModel.IsOrderTypeEnabled):
                    this.btnOrderType.Enabled = this.ViewModel.IsOrderTypeEnabled;
                    break;
                    
                // A change of the history visibility flag reruns the whole history setup,
                // including the warranty and order history rows.
                case nameof(ViewModel.IsHistorySectionVisible):
                    this.SetupHistorySection();
                    break;
            }
        }

        /// <summary>
        /// Two keyboards can be open: the host activity's big numeric keyboard and CmKeyboard.
        /// Input focus is cleared before the numeric one is hidden. CmKeyboard.Hide is called every
        /// time, even when neither keyboard is up. If Context is not a HostActivity, the cast gives
        /// null and only CmKeyboard is hidden.
        /// </summary>
        protected override void HideAllKeyboards()
        {
            var activity = Context as HostActivity;
            if (activity != null && activity.IsBigBumericKeyboardShown())
            {
                ViewModel?.SwitchInputFocusTo(null);
                activity.HideBigBumericKeyboard();
            }
            CmKeyboard.Hide();
        }

        /// <summary>
        /// Visits reasons popup triggering and handling routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReasons_Click(object sender, EventArgs e)
        {
            // Like most handlers here, it does nothing while the view model reports that the
            // wrong-year dialog is open.
            LogHelper.LogUserActivity();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            // A reasons popup that is still shown makes a second tap do nothing. A hidden one is
            // removed from the view tree and dropped, so Show always builds a new popup from the
            // current ReasonsList.
            if (this._SelectReasonsPopup != null)
            {
                if (this._SelectReasonsPopup.IsShown)
                    return;
                else
                {
                    this._SelectReasonsPopup.RemoveFromSuperview();
                    this._SelectReasonsPopup = null;
                }
            }

            this.HideAllKeyboards();
            // The popup allows several reasons to be selected. Its close callback refreshes the
            // caption whatever the result, so edits made in the list are reflected even when the
            // popup is dismissed.
            CmSelectItemPopup.Show(this.rlRoot, ref this._SelectReasonsPopup, CmMessages.Reception.AppointmentReasonPopupTitle, this.ViewModel.ReasonsList, null, (s, b) =>
            {
                this.ViewModel.RefreshReasonsCaption();
            }, isMultiselect: true);
        }

        /// <summary>
        /// ORder create has failed on server rejection, dispay error popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_OrderCreateErrorEvent(object sender, ReceptionViewModelBase.OrderCreateFailedEventArgs e)
        {
            // The failure text from the view model is placed into the order creation error
            // message.
            this.ShowErrorPopup(e.ErrorMessage);
        }
        /// <summary>
        /// Tower in use error, ask for other value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_TowerWithExistingRoFound(object sender, ReceptionViewModelBase.TowerInUseEventAgrs e)
        {
            // The popup message is built from the order number that already uses the tower. The
            // field is not cleared first, unlike the not-found handlers below.
            CmInfoPopup.Show(this.rlRoot, ref this._TowerInUsePopup, CmMessages.Reception.TowerInUsePopupTitle, string.Format(CmMessages.Reception.TowerInUsePopupMessage, e.OrderNumber), CmMessages.Common.Close, null);
        }

        /// <summary>
        /// The title and message are picked by which search property failed. A Vin or Plates search
        /// gets its own texts. Any other value returns without showing a popup.
        /// </summary>
        private void ViewModel_VehicleInfoNotFoundInDms(object sender, ReceptionViewModelBase.VehicleInfoSearchFailedEventArgs e)
        {
            string title = string.Empty;
            string message = string.Empty;
            switch (e.SearchProperty)
            {
                case VehicleInfoSearchProperty.Vin:
                    title = CmMessages.Reception.InfoByVinNotFoundInDmsPopupTitle;
                    message = CmMessages.Reception.InfoByVinNotFoundInDmsPopupMessage;
                    break;
                case VehicleInfoSearchProperty.Plates:
                    title = CmMessages.Reception.InfoByPlatesNotFoundInDmsPopupTitle;
                    message = CmMessages.Reception.InfoByPlatesNotFoundInDmsPopupMessage;
                    break;
                default:
                    return;
            }
            // The field is set to null before Show, so the reference passed in never carries an
            // earlier popup.
            this._TowerInUsePopup = null;
            CmInfoPopup.Show(this.rlRoot, ref this._TowerInUsePopup, title, message, CmMessages.Common.Close, null);
        }

        /// <summary>
        /// Shows one fixed message with an empty title, whatever the search property in the event
        /// arguments.
        /// </summary>
        private void ViewModel_VehicleInfoNotFoundInCmos(object sender, ReceptionViewModelBase.VehicleInfoSearchFailedEventArgs e)
        {
            this._TowerInUsePopup = null;
            CmInfoPopup.Show(this.rlRoot, ref this._TowerInUsePopup, string.Empty,
                CmMessages.RoAndVin.PopUpMessageVinWithoutRepairOrderData.Message, CmMessages.Common.Close, null);
        }

        /// <summary>
        /// Ro, Vin, Plates validation failed, ask for other values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_ValidationFailed(object sender, string e)
        {
            // The event argument is a plain string. It is placed into the validation message
            // format, so a value such as "RO" appears inside the message text.
            this._ValidationErrorPopup = null;
            CmInfoPopup.Show(this.rlRoot, ref this._ValidationErrorPopup, CmMessages.RoNumberAndVin.ValidationErrorPopup.Title, string.Format(CmMessages.RoNumberAndVin.ValidationErrorPopup.Message, e), CmMessages.RoNumberAndVin.ValidationErrorPopup.Ok, null);
        }

        /// <summary>
        /// Any open customer picker is cancelled and dropped before a new one is built from the
        /// current Customers list. Keyboards are closed first so the list is not covered.
        /// </summary>
        private void Search_MultipleCustomersFoundEvent(object sender, EventArgs e)
        {
            if (this._SelectCustomerPopup != null)
            {
                this._SelectCustomerPopup.Cancel(false);
                _SelectCustomerPopup = null;
            }

            this.HideAllKeyboards();
            Search.CmSelectCustomerPopup.Show(this.rlRoot, ref this._SelectCustomerPopup,
                this.ViewModel?.CustomerVehicleSearchViewModel?.Customers, (s1, e1) =>
                {
                    // Only a successful close that returns a CustomerItemViewModel sets
                    // SelectedCustomer. A cancel, or an item of another type, leaves the selection
                    // unchanged.
                    if (e1.Result == PopupResult.Success)
                    {
                        CustomerItemViewModel item = e1.SelectedItem as CustomerItemViewModel;
                        if (item != null)
                            this.ViewModel.CustomerVehicleSearchViewModel.SelectedCustomer = item;
                    }
                });
        }

        /// <summary>
        /// Same flow as the customer picker, built on the Vehicles list. A successful pick writes
        /// SelectedVehicle back to the search view model.
        /// </summary>
        private void Search_MultipleVehiclesFoundEvent(object sender, EventArgs e)
        {
            if (this._SelectVehiclePopup != null)
            {
                this._SelectVehiclePopup.Cancel(false);
                _SelectVehiclePopup = null;
            }

            this.HideAllKeyboards();
            Search.CmSelectVehiclePopup.Show(this.rlRoot, ref this._SelectVehiclePopup,
                this.ViewModel?.CustomerVehicleSearchViewModel?.Vehicles, (s1, e1) =>
                {
                    if (e1.Result == PopupResult.Success)
                    {
                        VehicleItemViewModel item = e1.SelectedItem as VehicleItemViewModel;
                        if (item != null)
                            this.ViewModel.CustomerVehicleSearchViewModel.SelectedVehicle = item;
                    }
                });
        }

        /// <summary>
        /// Close the page after order was created
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ViewModel_OrderCreatedEvent(object sender, EventArgs e)
        {
            // Creating the order ends this screen. It switches the main tab to Jobs and closes.
            this.ShowCreatedInspection();
        }

        /// <summary>
        /// A modal yes/no dialog that lists the allowed range. For example, a MinYearValue of 1990
        /// and a MaxYearValue of 2024 are placed into the message in that order. The field is reset
        /// first so a new dialog is always created.
        /// </summary>
        private void ViewModel_InvalidYearValueEntered(object sender, ReceptionViewModelBase.WrongYearEventAgrs eventArgs)
        {
            this._WrongYearPopup = null;
            YesNoDialoguePopup.ShowModal(this.rlRoot, ref this._WrongYearPopup, CmMessages.RoNumberAndVin.WrongYearPopup.Title, string.Format(CmMessages.RoNumberAndVin.WrongYearPopup.Message, eventArgs.MinYearValue, eventArgs.MaxYearValue), CmMessages.RoNumberAndVin.WrongYearPopup.SelectYearOption, CmMessages.VinScanner.Cancel, null, this.WrongYearPopupPopup_Closed);
        }

        private void WrongYearPopupPopup_Closed(object sender, PopupClosedEventArgs e)
        {
            // The flag is cleared before anything else, because ShowYearSelectionPopup returns
            // early while it is set. Without this order, choosing "select year" would open
            // nothing.
            this.ViewModel.IsInvalidYearPopupShown = false;
            // Success opens the year list. Any other result resets the year in the view model.
            if (e.Result == PopupResult.Success)
                this.ShowYearSelectionPopup();
            else
                this.ViewModel.ResetYear();
        }

        /// <summary>
        /// Down preloads the previous screen with the GoBack flag. Up closes the current screen,
        /// and Cancel drops the preload. While the wrong-year dialog is open, Up falls through to
        /// the Cancel branch, so the press only undoes the preload.
        /// </summary>
        private void btnBack_Touch(object sender, View.TouchEventArgs e)
        {
            global::Android.Views.View vw = (global::Android.Views.View)sender;

            global::Android.Views.View parent = (global::Android.Views.View)vw.Parent;
              switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    ((HostActivity)Context).ScreenStack.PreloadPreviousScreen(this, (Button)sender, null, ShowScreenFlags.GoBack);
                    break;

                case MotionEventActions.Up:
                    this.HideAllKeyboards();
                    if (!this.ViewModel.IsInvalidYearPopupShown)
                    {
                        // The keyboards were just hidden, so this reads CmKeyboard's state after
                        // that call. When it still reports shown, the close waits 222 before
                        // running, otherwise 0.
                        long delayBeforeDefaultClose = CmKeyboard.IsShown ? 222 : 0;

                        this.ViewModel.ExecuteAfterDelay(() =>
                        {
                            ((HostActivity)Context).ScreenStack.CloseCurrentScreen(this);
                        }, delayBeforeDefaultClose);

                        // This break is only reached when the screen is closing, so the preload is
                        // kept for the transition.
                        break;
                    }

                    goto case MotionEventActions.Cancel;

                // A cancelled touch drops the preload through ScreenManager, keyed by the same
                // button passed to PreloadPreviousScreen on Down.
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload((Button)sender, true);
                    break;
            }
        }

        /// <summary>
        /// When closing the view by itself - pass down the event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDone_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();

            // Apply runs before the keyboards are hidden, and it works on the field values the
            // view model already holds.
            this.ViewModel.Apply();
            this.HideAllKeyboards();
        }

        /// <summary>
        /// Only the RO keyboard logic runs. The wrong-year check happens inside
        /// ShowKeyboardForTxtRoNumber after focus moves.
        /// </summary>
        private void etRoNumber_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();

            this.ShowKeyboardForTxtRoNumber();
        }

        /// <summary>
        /// Vin Number Scan and rescan handling routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScanVin_Touch(object sender, View.TouchEventArgs e)
        {
            // Press-drag-release handling shared by every preloading row in this class. Down
            // starts the preload, Move outside the bounds cancels it, Up shows it or asks to
            // confirm, and Cancel drops it.
            global::Android.Views.View vw = (global::Android.Views.View)sender;

            global::Android.Views.View parent = (global::Android.Views.View)vw.Parent;
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    // Reset at each new press, so a cancel left from an earlier gesture does not
                    // swallow this one.
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(VinScannerViewModel), null, this.btnScanVin);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    // Coordinates are relative to the button. On a button 300 wide, x = -4 or x =
                    // 305 counts as leaving it, while x = 150 stays inside.
                    if (x < 0 || x > this.btnScanVin.Width || y < 0 || y > this.btnScanVin.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    // The preload was already cancelled during Move, so this release only resets
                    // the flag.
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        return;
                    }

                    this.HideAllKeyboards();
                    // The wrong-year dialog wins, and the preload is dropped through the Cancel
                    // branch.
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    // ShowRescanDialog returns true whenever a confirmation is needed or already
                    // pending. The scanner opens at once only when no scanned or typed value,
                    // vehicle info or jobs would be replaced.
                    if (!this.ShowRescanDialog())
                        this.ShowScan();
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnScanVin, true);
                    break;
            }
        }

        /// <summary>
        /// Plates Scan and rescan handling routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnScanPlates_Touch(object sender, View.TouchEventArgs e)
        {
            // Same gesture flow as btnScanVin_Touch, but with the plate scanner and with the
            // confirmation asked in plate mode.
            global::Android.Views.View vw = (global::Android.Views.View)sender;

            global::Android.Views.View parent = (global::Android.Views.View)vw.Parent;
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(PlateScannerViewModel), null, this.btnScanPlates);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    // A drag off the button cancels the plate scanner preload keyed by
                    // btnScanPlates.
                    if (x < 0 || x > this.btnScanPlates.Width || y < 0 || y > this.btnScanPlates.Height)
                    {
                        this._PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    // Passing true skips the typed-VIN clause in ShowRescanDialog and enables the
                    // plate re-entry message when DMS is enabled.
                    if (!this.ShowRescanDialog(true))
                        this.ShowScan();
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    // Drops only the preload registered for btnScanPlates.
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnScanPlates, true);
                    break;
            }
        }

        /// <summary>
        /// Manual vin number input handling routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void etTypedVin_Click(object sender, EventArgs e)
        {
            // Opens the typed VIN field for editing. A confirmation is asked first when earlier
            // data would be replaced.
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            // HasJobs is read once and used both for the condition and for choosing the message.
            var hasJobs = this.ViewModel.HasJobs();
            // A confirmation is needed if a VIN was scanned, vehicle info is set or jobs exist.
            // With none of these, the field opens straight away.
            if (!string.IsNullOrEmpty(this.ViewModel.ScannedVin) || this.ViewModel.IsVehicleInfoSet || hasJobs)
            {
                // Blocks a second dialog while one is open. The same flag is used by
                // etPlates_Click, so the VIN and plate dialogs also block each other.
                if (!this._EnterVinDialogHasShown)
                {
                    this._EnterVinDialogHasShown = true;
                    string message = string.Empty;
                    string positiveButton = CmMessages.RoNumberAndVin.EnterNewVin;
                    // The message is picked in priority order: the jobs warning, then the
                    // scanned-VIN warning, then the vehicle info warning. With jobs and a scanned
                    // VIN, only the jobs text is shown.
                    if (hasJobs)
                    {
                        message = CmMessages.RoNumberAndVin.DeleteJobsConfirmation;
                        positiveButton = CmMessages.Common.Yes;

                    }
                    else if (!string.IsNullOrEmpty(this.ViewModel.ScannedVin))
                    {
                        message = CmMessages.RoNumberAndVin.VinCodeAndVehicleInfoReentryConfirmation;
                    }
                    else if (this.ViewModel.IsVehicleInfoSet)
                    {
                        message = CmMessages.RoNumberAndVin.VehicleInfoReentryConfirmation;
                    }

                    // Three buttons with the new-VIN, edit and cancel captions. Yes starts with an
                    // empty VIN, No keeps the current one, and cancel changes nothing. The flag is
                    // cleared after any result.
                    DialogInterop.ShowDialog(this.Context, null, message, x =>
                    {
                        if (x.Result == DialogResult.Yes)
                        {
                            ((HostActivity)Context).HideBigBumericKeyboard();
                            // EditVin with an empty string starts the VIN again. The system
                            // keyboard follows after a delay of 100.
                            this.ViewModel.EditVin(string.Empty);
                            this.ViewModel.ExecuteAfterDelay(() =>
                            {
                                CmKeyboard.Show(this.etTypedVin.EditText);
                            }, 100);
                        }
                        else if (x.Result == DialogResult.No)
                        {
                            ((HostActivity)Context).HideBigBumericKeyboard();
                            // The current value is the scanned VIN when one exists, otherwise the
                            // typed one. For example, with ScannedVin empty and the typed field
                            // holding "ABC", editing resumes from "ABC".
                            this.ViewModel.EditVin(string.IsNullOrEmpty(ViewModel.ScannedVin) ? this.ViewModel.TypedVinFieldModel.Value : this.ViewModel.ScannedVin);
                            this.ViewModel.ExecuteAfterDelay(() =>
                            {
                                CmKeyboard.Show(this.etTypedVin.EditText);
                            }, 100);
                        }
                        this._EnterVinDialogHasShown = false;
                    }, CmMessages.RoNumberAndVin.EnterNewVin, CmMessages.RoNumberAndVin.VinRescanEdit, CmMessages.RoNumberAndVin.VinRescanCancel);
                }
            }
            else
            {
                ((HostActivity)Context).HideBigBumericKeyboard();
                // With nothing to replace, editing starts from the typed field's value and no
                // dialog is shown.
                this.ViewModel.EditVin(this.ViewModel.TypedVinFieldModel.Value);
                this.ViewModel.ExecuteAfterDelay(() =>
                {
                    CmKeyboard.Show(this.etTypedVin.EditText);
                }, 100);
            }
        }

        /// <summary>
        /// Manual plates number input handling routine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void etPlates_Click(object sender, EventArgs e)
        {
            // Same flow as etTypedVin_Click, but for the plate field, with its own reentry message
            // and the same dialog flag.
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            var hasJobs = this.ViewModel.HasJobs();
            // Only vehicle info or existing jobs lead to a confirmation. Plate text alone does
            // not, even though a message exists for it in the chain below.
            if (this.ViewModel.IsVehicleInfoSet || hasJobs)
            {
                if (!this._EnterVinDialogHasShown)
                {
                    this._EnterVinDialogHasShown = true;
                    string message = string.Empty;
                    // The jobs branch sets this value again, and no branch passes it to the
                    // dialog.
                    string positiveButton = CmMessages.Common.Yes;
                    if (hasJobs)
                    {
                        message = CmMessages.RoNumberAndVin.DeleteJobsConfirmation;
                        positiveButton = CmMessages.Common.Yes;
                    }
                    else if (!string.IsNullOrEmpty(this.ViewModel.PlatesFieldModel.Value))
                    {
                        message = CmMessages.Reception.PlateReentryConfirmation;
                    }
                    else if (this.ViewModel.IsVehicleInfoSet)
                    {
                        message = CmMessages.RoNumberAndVin.VehicleInfoReentryConfirmation;
                    }

                    DialogInterop.ShowDialog(this.Context, null, message, x =>
                    {
                        if (x.Result == DialogResult.Yes)
                        {
                            ((HostActivity)Context).HideBigBumericKeyboard();
                            // Yes clears the plate in the field model directly before moving
                            // focus. No only moves focus and keeps the existing plate.
                            this.ViewModel.PlatesFieldModel.Value = string.Empty;
                            this.ViewModel.SwitchInputFocusTo(this.ViewModel.PlatesFieldModel);
                            this.ViewModel.ExecuteAfterDelay(() =>
                            {
                                CmKeyboard.Show(this.etPlates.EditText);
                            }, 100);
                        }
                        else if (x.Result == DialogResult.No)
                        {
                            ((HostActivity)Context).HideBigBumericKeyboard();
                            this.ViewModel.SwitchInputFocusTo(this.ViewModel.PlatesFieldModel);
                            this.ViewModel.ExecuteAfterDelay(() =>
                            {
                                CmKeyboard.Show(this.etPlates.EditText);
                            }, 100);
                        }
                        this._EnterVinDialogHasShown = false;
                    }, CmMessages.RoNumberAndVin.EnterNewVin, CmMessages.RoNumberAndVin.VinRescanEdit, CmMessages.RoNumberAndVin.VinRescanCancel);
                }
            }
            else
            {
                ((HostActivity)Context).HideBigBumericKeyboard();
                // With no vehicle info and no jobs, the plate field gets focus and the keyboard at
                // once.
                this.ViewModel.SwitchInputFocusTo(this.ViewModel.PlatesFieldModel);
                this.ViewModel.ExecuteAfterDelay(() =>
                {
                    CmKeyboard.Show(this.etPlates.EditText);
                }, 100);
            }
        }

        /// <summary>
        /// Unlike the VIN and plate handlers, this one checks the wrong-year flag before logging
        /// and hides only the big numeric keyboard.
        /// </summary>
        private void etKba_Click(object sender, EventArgs e)
        {
			if (this.ViewModel.IsInvalidYearPopupShown)
                return;
			
            LogHelper.LogUserActivity();

            ((HostActivity)Context).HideBigBumericKeyboard();
            // Focus moves in the view model first. The keyboard opens after a delay of 100 on
            // etKba's own EditText.
            this.ViewModel.SwitchInputFocusTo(this.ViewModel.KbaFieldModel);
            this.ViewModel.ExecuteAfterDelay(() =>
            {
                CmKeyboard.Show(this.etKba.EditText);
            }, 100);
        }

        /// <summary>
        /// A new manufacturer popup is created each time. The field is cleared first, and the popup
        /// is built from the current list, the current caption and a no-items text. Text input is
        /// used so a custom make can be typed.
        /// </summary>
        private void btnManufacturer_Click(object sender, EventArgs eventArgs)
        {
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;
            
            this._SelectManufacturerPopup = null;
			CmSingleSelectionAndAddCustomPopup.Show(this.rlRoot, ref this._SelectManufacturerPopup, CmMessages.RoNumberAndVin.SelectMakePopup.Title, CmMessages.SelectMakePopup.Hint, new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments {NoItemsInfo = CmMessages.RoNumberAndVin.SelectMakePopup.NoMakesMessage, Items = this.ViewModel.ManufacturerList, SelectedCaption = this.ViewModel.ManufacturerString}), (s1, e1) =>
            {
                // A successful close hands the chosen item to SetManufacturerManually. If the item
                // is not a SelectableItemModel, the cast passes null. Cancel changes nothing.
                if (e1.Result == PopupResult.Success)
					this.ViewModel.SetManufacturerManually(e1.SelectedItem as SelectableItemModel);
            }, inputType: global::Android.Text.InputTypes.ClassText);
        }

        /// <summary>
        /// Everything, including the wrong-year check, runs in ShowYearSelectionPopup. The
        /// wrong-year dialog's close handler reuses it too.
        /// </summary>
        private void btnYear_Click(object sender, EventArgs eventArgs)
        {
            this.ShowYearSelectionPopup();
        }

        /// <summary>
        /// Same flow as the manufacturer popup, built from ModelsList and ModelString. A successful
        /// pick is assigned straight to SelectedModel.
        /// </summary>
        private void btnModel_Click(object sender, EventArgs eventArgs)
        {
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            this._SelectModelPopup = null;
            CmSingleSelectionAndAddCustomPopup.Show(this.rlRoot, ref this._SelectModelPopup, CmMessages.RoNumberAndVin.SelectModelPopup.Title, CmMessages.RoNumberAndVin.SelectModelPopup.Hint, new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments {NoItemsInfo = CmMessages.RoNumberAndVin.SelectModelPopup.NoModelMessage, Items = this.ViewModel.ModelsList, SelectedCaption = this.ViewModel.ModelString}), (s1, e1) =>
            {
                if (e1.Result == PopupResult.Success)
                    this.ViewModel.SelectedModel = e1.SelectedItem as SelectableItemModel;
            }, inputType: global::Android.Text.InputTypes.ClassText);
        }

        /// <summary>
        /// Copies the picker's date into the view model, which then raises the caption and
        /// selected-flag changes handled in OnViewModelPropertyChanged.
        /// </summary>
        private void DpDate_SelectedDateChanged(object sender, EventArgs e)
        {
            ViewModel.SelectedDeliveryDate = dpDate.SelectedDate;
        }

        /// <summary>
        /// A new time popup is built each time from DeliveryTimeList. Only a successful close sets
        /// SelectedDeliveryTime.
        /// </summary>
        private void BtnTime_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            this._SelectTimePopup = null;
            CmSelectItemPopup.Show(this.rlRoot, ref this._SelectTimePopup, CmMessages.Reception.SelectTimePopupTitle,
                this.ViewModel.DeliveryTimeList, null, (s, b) =>
                {
                    if (b.Result == PopupResult.Success)
                        this.ViewModel.SelectedDeliveryTime = b.SelectedItem as SelectableItemModel;
                }, false, false);
        }

        /// <summary>
        /// The popup's last argument is the inverse of IsOrderTypeEnabled, read when the popup
        /// opens.
        /// </summary>
        private void BtnOrderType_Click(object sender, EventArgs e)
        {
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            this._SelectOrderTypePopup = null;
            CmSelectItemPopup.Show(this.rlRoot, ref this._SelectOrderTypePopup, CmMessages.Reception.OrderTypePopupTitle,
                this.ViewModel.OrderTypeList, null, (s, b) =>
                {
                    // A successful pick sets SelectedOrderType, which updates the row through the
                    // OrderTypeString and IsOrderTypeSelected cases.
                    if (b.Result == PopupResult.Success)
                        this.ViewModel.SelectedOrderType = b.SelectedItem as SelectableItemModel;
                }, false, !ViewModel.IsOrderTypeEnabled);
        }

        /// <summary>
        /// The audio row preloads one of two screens, depending on whether the inspection already
        /// has audio. Release shows whichever screen was preloaded.
        /// </summary>
        private void btnAudio_Touch(object sender, View.TouchEventArgs e)
        {
            ScreenManager sm;
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    sm = IocHelper.Get<ScreenManager>();
                    // With existing audio, the inspection types screen for VehicleMedia is
                    // preloaded with system id 0. Otherwise the audio recorder is preloaded and
                    // told not to start recording when shown.
                    if (this.ViewModel.HasAudio)
                        sm.PreloadScreen(typeof(InspectionTypesViewModel), new InspectionTypesViewModel.ConstructorArg
                                {
                                    InspectionId = this.ViewModel.InspectionId,
                                    SystemType =   ShortInspectionSystemInfoType.VehicleMedia,
                                    SystemId = 0,
                                    SearchScreen = false,
                                    BackStack = null
                                },
                                this.btnAudio);
                    else
                        sm.PreloadScreen(typeof(AudioRecorderViewModel), new AudioRecorderViewModel.ConstructorArg
                                {
                                    InspectionId = this.ViewModel.InspectionId,
                                    StartRecordOnShow = false
                                },
                                this.btnAudio);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    // Dragging off btnAudio cancels the preload of either screen.
                    if (x < 0 || x > this.btnAudio.Width || y < 0 || y > this.btnAudio.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    // When the preloaded screen is the recorder, a VehicleMedia inspection types
                    // frame with SetDirty is added or moved to the top of the stack before the
                    // preloaded recorder is shown.
                    var screenManager = IocHelper.Get<ScreenManager>();
                    if (screenManager.PreloadedScreen is AudioRecorderView)
                        ((HostActivity)Context).ScreenStack.AddFrameOrMoveToTop(typeof(InspectionTypesViewModel),
                            new InspectionTypesViewModel.ConstructorArg
                            {
                                InspectionId = this.ViewModel.InspectionId,
                                SystemType = ShortInspectionSystemInfoType.VehicleMedia,
                                SystemId = 0,
                                SearchScreen = false,
                                BackStack = null,
                                SetDirty = true
                            });

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnAudio, true);
                    break;
            }
        }

        /// <summary>
        /// Additional Notes click event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNotes_Touch(object sender, View.TouchEventArgs e)
        {
            // Unlike most rows, the notes row closes the keyboards already on Down, before the
            // editable notes screen is preloaded.
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    this.HideAllKeyboards();
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(InspectionOtherNotesViewModel), new InspectionOtherNotesViewModel.ConstructorArg
                    {
                        InspectionId = this.ViewModel.InspectionId,
                        IsReadonly = false
                    }, this.btnNotes);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnNotes.Width || y < 0 || y > this.btnNotes.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    // The keyboards are hidden again on release, and the wrong-year check can
                    // still cancel the preload.
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnNotes, true);
                    break;
            }
        }

        /// <summary>
        /// The warranty screen is preloaded for the VIN the view model holds at the moment of the
        /// press.
        /// </summary>
        private void BtnWarranty_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    this.HideAllKeyboards();
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(WarrantyViewModel), 
                        new WarrantyViewModel.ConstructorArg(this.ViewModel.Vin), this.btnWarranty);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnWarranty.Width || y < 0 || y > this.btnWarranty.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnWarranty, true);
                    break;
            }
        }

        /// <summary>
        /// Order history follows the same gesture flow as warranty, keyed to the current VIN.
        /// </summary>
        private void BtnOrderHistory_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    this.HideAllKeyboards();
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(OrderHistoryViewModel), 
                        new OrderHistoryViewModel.ConstructorArg(this.ViewModel.Vin), this.btnOrderHistory);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnOrderHistory.Width || y < 0 || y > this.btnOrderHistory.Height)
                    {
                        this._PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnOrderHistory, true);
                    break;
            }
        }

        /// <summary>
        /// Consumer information click event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConsumer_Touch(object sender, View.TouchEventArgs e)
        {
            // The consumer screen is preloaded as editable for the current inspection.
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(ConsumerViewModel), new ConsumerViewModel.ConstructorArg
                    {
                        InspectionId = this.ViewModel.InspectionId,
                        IsReadonly = false
                    }, this.btnConsumer);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnConsumer.Width || y < 0 || y > this.btnConsumer.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnConsumer, true);
                    break;
            }
        }

        /// <summary>
        /// Client signature event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSignature_Touch(object sender, View.TouchEventArgs e)
        {
            // Each signature row preloads its own view model type. The type argument of
            // SignatureViewModelBase picks the media file kind, here SignatureMediaFile.
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(SignatureViewModel),
                        new SignatureViewModelBase<SignatureMediaFile>.ConstructorArg
                        {
                            InspectionId = this.ViewModel.InspectionId,
                            IsReadonly = false
                        }, this.btnSignature);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnSignature.Width || y < 0 || y > this.btnSignature.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnSignature, true);
                    break;
            }
        }

        /// <summary>
        /// Team member signature follows the same flow, with TeamMemberSignatureMediaFile as the
        /// type argument.
        /// </summary>
        private void btnTeamMemberSignature_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(TeamMemberSignatureViewModel),
                        new SignatureViewModelBase<TeamMemberSignatureMediaFile>.ConstructorArg
                        {
                            InspectionId = this.ViewModel.InspectionId,
                            IsReadonly = false
                        }, this.btnTeamMemberSignature);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnTeamMemberSignature.Width || y < 0 || y > this.btnTeamMemberSignature.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (_PreloadHasBeenCancelled)
                    {
                        _PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)this.Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnTeamMemberSignature, true);
                    break;
            }
        }

        /// <summary>
        /// Delivery signature follows the same flow, with DeliverySignatureMediaFile as the type
        /// argument.
        /// </summary>
        private void BtnDeliverySignature_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                // Pressed
                case MotionEventActions.Down:
                    _PreloadHasBeenCancelled = false;
                    IocHelper.Get<ScreenManager>().PreloadScreen(typeof(DeliverySignatureViewModel),
                        new SignatureViewModelBase<DeliverySignatureMediaFile>.ConstructorArg
                        {
                            InspectionId = this.ViewModel.InspectionId,
                            IsReadonly = false
                        }, this.btnDeliverySignature);
                    break;

                // Move during pressing
                case MotionEventActions.Move:
                    float x = e.Event.GetX();
                    float y = e.Event.GetY();

                    if (x < 0 || x > this.btnDeliverySignature.Width || y < 0 || y > this.btnDeliverySignature.Height)
                    {
                        _PreloadHasBeenCancelled = true;
                        goto case MotionEventActions.Cancel;
                    }
                    break;

                // Clicked
                case MotionEventActions.Up:
                    if (this._PreloadHasBeenCancelled)
                    {
                        this._PreloadHasBeenCancelled = false;
                        return;
                    }

                    LogHelper.LogUserActivity();

                    this.HideAllKeyboards();
                    if (this.ViewModel.IsInvalidYearPopupShown)
                        goto case MotionEventActions.Cancel;

                    ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
                    break;

                // Any cancellation variants
                case MotionEventActions.Cancel:
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnDeliverySignature, true);
                    break;
            }
        }
        
        /// <summary>
        /// Focus returns to the RO field, through the same keyboard choice as a tap on it.
        /// </summary>
        private void ViewModel_InspectionWithExistingRoFound(object sender, EventArgs e)
        {
            ShowKeyboardForTxtRoNumber();
        }

        /// <summary>
        /// Whatch the events from the scroll control to hide the keyboards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void svContainer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Any scroll closes both keyboards.
            this.HideAllKeyboards();
        }

        /// <summary>
        /// Both keyboards are hidden before focus moves to mileage. Unlike most handlers, there is
        /// no wrong-year check here.
        /// </summary>
        private void txtMileage_Click(object sender, EventArgs e)
        {
			this.HideAllKeyboards();
            this.ViewModel.SwitchInputFocusTo(this.ViewModel.MileageFieldModel);
            this.ViewModel.ExecuteAfterDelay(() =>
            {
                CmKeyboard.Show(this.txtMileage.EditText);
            }, 100);
        }

        /// <summary>
        /// Customer information click event handling 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsCustomer_Click(object sender, EventArgs e)
        {
            // All expandable sections share HandleExpandButtonClick, so the panel and its header
            // arrow stay in step.
            this.HandleExpandButtonClick(this.cpnlCustomer, this.hsCustomer);
        }

        /// <summary>
        /// Vehicle information click event handling 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsVehicle_Click(object sender, EventArgs e)
        {
            this.HandleExpandButtonClick(cpnlVehicle, hsVehicle);
        }

        /// <summary>
        /// Order information click event handling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsOrder_Click(object sender, EventArgs e)
        {
            this.HandleExpandButtonClick(cpnlOrder, hsOrder);
        }

        /// <summary>
        /// Only Up toggles. Down, Move and Cancel on the header are ignored.
        /// </summary>
        private void HsHistory_Touch(object sender, View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Up)
                this.HandleExpandButtonClick(cpnlHistory, hsHistory);
        }
			
        /// <summary>
        /// The tower keyboard choice and the wrong-year check are made inside
        /// ShowKeyboardForTxtTower.
        /// </summary>
        private void EtTower_Click(object sender, EventArgs e)
        {
            this.ShowKeyboardForTxtTower();
        }

        /// <summary>
        /// Clears input focus, then shows whatever screen was last preloaded. Callers must already
        /// have preloaded the scanner, as the scan touch handlers do on Down.
        /// </summary>
        private void ShowScan()
        {
            this.ViewModel.SwitchInputFocusTo(null);
            ((HostActivity)Context).ScreenStack.ShowLastPreloaded(true);
        }

        /// <summary>
        /// Returns false when nothing would be replaced, so the caller opens the scanner itself.
        /// Otherwise it shows, or has already shown, a confirmation and returns true. The branches
        /// run in order: jobs, then scanned or typed VIN, then plate, then vehicle info.
        /// </summary>
        private bool ShowRescanDialog(bool scanPlates = false)
        {
            string message = string.Empty;
            string positiveButton = CmMessages.RoNumberAndVin.VinRescanScan;
            // Existing jobs take first place, and this is the only branch whose positive button
            // reads Yes instead of the scan caption.
            if (this.ViewModel.HasJobs())
            {
                message = CmMessages.RoNumberAndVin.DeleteJobsConfirmation;
                positiveButton = CmMessages.Common.Yes;
            }
            else if (!string.IsNullOrEmpty(this.ViewModel.ScannedVin) || (!string.IsNullOrEmpty(this.ViewModel.TypedVinFieldModel.Value) && !scanPlates))
            {
                message = CmMessages.RoNumberAndVin.VinCodeAndVehicleInfoReentryConfirmation;
            }
            else if (!string.IsNullOrEmpty(this.ViewModel.PlatesFieldModel.Value) && scanPlates && this.ViewModel.IsDmsEnabled)
            {
                message = CmMessages.Reception.PlateReentryConfirmation;
            }
            else if (this.ViewModel.IsVehicleInfoSet)
            {
                message = CmMessages.RoNumberAndVin.VehicleInfoReentryConfirmation;
            }
            else
            {
                return false;
            }

            // A confirmation is already open. Returning true keeps the caller from opening the
            // scanner behind it.
            if (this._RescanDialogShown)
                return true;
			
			this._RescanDialogShown = true;
            DialogInterop.ShowDialog(this.Context, null, message, x =>
            {
                // Yes opens the scanner after a delay of 100. Any other result cancels the preload
                // registered for btnScanVin, in VIN mode and in plate mode alike. The flag is
                // cleared after any result.
                if (x.Result == DialogResult.Yes)
                    this.ViewModel.ExecuteAfterDelay(ShowScan, 100);
                else if (x.Result != DialogResult.Yes)
                    IocHelper.Get<ScreenManager>().CancelPreload(this.btnScanVin, true);
				
				this._RescanDialogShown = false;

            }, positiveButton, null, CmMessages.RoNumberAndVin.VinRescanCancel);
			
			return true;
        }

        /// <summary>
        /// Display year selection popup and handle its status on closure
        /// </summary>
        private void ShowYearSelectionPopup()
        {
            // Called by the year row and by the wrong-year dialog's Success path. The dialog's
            // handler clears the wrong-year flag first, so the check below passes.
            LogHelper.LogUserActivity();

            this.HideAllKeyboards();
            if (this.ViewModel.IsInvalidYearPopupShown)
                return;

            this._SelectYearPopup = null;
            // Years cannot be added, since IsAddAllowed is false, and the search box takes numeric
            // input. The list and current caption come from the view model.
            CmSingleSelectionAndAddCustomPopup.Show(this.rlRoot, ref this._SelectYearPopup, CmMessages.RoNumberAndVin.SelectYearPopup.Title, CmMessages.RoNumberAndVin.SelectYearPopup.Hint, new SingleSelectionAndAddCustomViewModel(new SingleSelectionAndAddCustomViewModelArguments { NoItemsInfo = CmMessages.RoNumberAndVin.SelectYearPopup.NoYearMessage, Items = this.ViewModel.YearsList, SelectedCaption = this.ViewModel.YearString, IsAddAllowed = false }), (s1, e1) =>
            {
                // Unlike the manufacturer and model popups, a year popup closed without success
                // resets the year.
                if (e1.Result == PopupResult.Success)
                    this.ViewModel.SelectedYear = e1.SelectedItem as SelectableItemModel;
                else
                    this.ViewModel.ResetYear();
            }, inputType: global::Android.Text.InputTypes.ClassNumber);

        }

        /// <summary>
        /// Apply loaded data to the related controls
        /// </summary>
        private void SetupAppointment()
        {
            // Time and date rows, with their separators, are always made visible here. Their
            // enabled state and required marks come from the view model.
            this.btnTime.Visibility = this.vwTimeSeparator.Visibility = ViewStates.Visible;
            this.btnTime.SelectedCaption = this.ViewModel.SelectedDeliveryTimeString;
            this.btnTime.imgCounter.Selected = this.ViewModel.IsDeliveryTimeSelected;
            this.btnTime.IsDisabled = !this.ViewModel.CanEditDeliveryTime;
            // GetNecessity turns the required flags into Required or None for the row's marker.
            this.btnTime.Necessity = this.GetNecessity(ViewModel.IsDeliveryHourRequired);

            this.dpDate.Visibility = this.vwDateSeparator.Visibility = ViewStates.Visible;
            this.dpDate.Necessity = this.GetNecessity(ViewModel.IsDeliveryDayRequired);
            this.dpDate.SelectedDate = ViewModel.SelectedDeliveryDate;
            this.dpDate.imgCounter.Selected = this.ViewModel.IsDeliveryDateSelected;
            // The date picker uses Enabled, while the time row uses IsDisabled, each from its own
            // view model flag.
            this.dpDate.Enabled = this.ViewModel.CanEditDeliveryDate;
            

            // The reasons row and its separator appear only for appointment receptions. An empty
            // or null caption falls back to the no-jobs-selected text.
            this.btnReasons.Visibility = this.vwReasonsSeparator.Visibility = this.ViewModel.IsAppointmentReception ? ViewStates.Visible : ViewStates.Gone;
            this.btnReasons.Caption = string.IsNullOrEmpty(ViewModel.ReasonsCaption) ? CmMessages.AppointmentDetail.WithoutSelectedJobsTypes : this.ViewModel.ReasonsCaption;

            // The order type row and its separator share visibility. A null OrderTypeString is
            // shown as an empty caption.
            this.btnOrderType.Visibility = this.vwOrderTypeSeparator.Visibility =  ViewModel.IsOrderTypeVisible ? ViewStates.Visible : ViewStates.Gone;
            this.btnOrderType.Necessity = this.GetNecessity(ViewModel.IsOrderTypeRequired);
            this.btnOrderType.imgCounter.Selected = this.ViewModel.IsOrderTypeSelected;
            this.btnOrderType.Enabled = ViewModel.IsOrderTypeEnabled;
            this.btnOrderType.SelectedCaption = ViewModel.OrderTypeString ?? string.Empty;
        }

        /// <summary>
        /// Apply loaded data to the related controls
        /// </summary>
        private void SetupRoAndVinAndPlates()
        {
            // A required RO gets the error variant of the empty-field image. Otherwise it gets the
            // plain one.
            this.etRoNumber.HasNoTextImage = ViewModel.IsRoNumberRequired ? Resource.Drawable.ic_editbox_has_no_text_error : Resource.Drawable.ic_editbox_has_no_text;
            // The RO control is bound to the view model's field model, so text edits flow into
            // RoNumberFieldModel.
            this.etRoNumber.FieldModel =this.ViewModel.RoNumberFieldModel;
            this.etRoNumber.MaxLength = 50;
            // With the custom RO keyboard enabled, the system soft keyboard is kept from opening
            // on focus so that only the big numeric keyboard appears. Otherwise input is set to
            // capital letters.
            if (UserSettingsLogic.Instance.UseCustomRoKeyboard)
            {
                JNIEnvHelper.TextViewSetSoftInputShownOnFocus(this.etRoNumber.EditText, false);
            }
            else
            {
                this.etRoNumber.InputType = global::Android.Text.InputTypes.TextFlagCapCharacters;
            }

            // The RO field's Enabled follows IsRoNumberInputAllowed, read once at setup.
            if (!this.ViewModel.IsRoNumberInputAllowed)
            {
                this.etRoNumber.Enabled = false;
            }
            else
            {
                this.etRoNumber.Enabled = true;
            }

            // Same icon rule as the ScannedVin case in OnViewModelPropertyChanged: an empty VIN
            // gives the camera icon, a scanned one the finish icon.
            this.btnScanVin.DefaultStateBitmapResourceId = string.IsNullOrEmpty(this.ViewModel.ScannedVin) ? Resource.Drawable.ic_camera_white_18dp : Resource.Drawable.ic_camera_finish_white_18dp;
            this.btnScanVin.Caption = this.ViewModel.ScannedVinLabel;


            this.etTypedVin.FieldModel = this.ViewModel.TypedVinFieldModel;
            this.etTypedVin.Necessity = FieldNecessity.None;
            this.etTypedVin.InputType = global::Android.Text.InputTypes.TextFlagCapCharacters;
            // SetFilters replaces any filters the field had. Spaces are rejected, and length is
            // capped at SettingsConstants.VinCodeCount characters.
            this.etTypedVin.EditText.SetFilters(new global::Android.Text.IInputFilter[] { new NoSpacesFilter(), new global::Android.Text.InputFilterLengthFilter(SettingsConstants.VinCodeCount) });

            this.etPlates.FieldModel = this.ViewModel.PlatesFieldModel;
            this.etPlates.Necessity = FieldNecessity.None;
            this.etPlates.InputType = global::Android.Text.InputTypes.TextFlagCapCharacters;
            // The plate is capped through MaxLength at 16 characters and has no space filter,
            // unlike VIN, mileage and tower.
            this.etPlates.MaxLength = 16;

            this.etKba.FieldModel =  this.ViewModel.KbaFieldModel;
			// The KBA field and its separator share one visibility, driven by ShowKba.
			this.vwKbaSeparator.Visibility = etKba.Visibility = ViewModel.ShowKba ? ViewStates.Visible : ViewStates.Gone;
            this.etKba.Necessity = FieldNecessity.None;
            this.etKba.InputType = global::Android.Text.InputTypes.TextFlagCapCharacters;

            this.txtMileage.FieldModel =  this.ViewModel.MileageFieldModel;            
            this.txtMileage.Necessity = FieldNecessity.None;
            this.txtMileage.InputType = global::Android.Text.InputTypes.ClassNumber;
            // Mileage takes numeric input, no spaces and at most 10 characters.
            this.txtMileage.EditText.SetFilters(new global::Android.Text.IInputFilter[] { new NoSpacesFilter(), new global::Android.Text.InputFilterLengthFilter(10) });

			// The tower field and its separator are always shown. Its filter also rejects spaces
			// and caps the length at 10.
			this.vwTowerSeparator.Visibility = etTower.Visibility = ViewStates.Visible;
            this.etTower.FieldModel =  this.ViewModel.TowerFieldModel;
            this.etTower.Necessity = FieldNecessity.None;
            this.etTower.EditText.SetFilters(new global::Android.Text.IInputFilter[] { new NoSpacesFilter(), new global::Android.Text.InputFilterLengthFilter(10) });

			// Mirrors the RO setting. With the numeric tower keyboard on, the system keyboard is
			// suppressed on focus. Otherwise input is set to capital letters.
			if (UserSettingsLogic.Instance.UseNumericTowerKeyboard)
            {
                JNIEnvHelper.TextViewSetSoftInputShownOnFocus(this.etTower.EditText, false);
            }
            else
            {
                this.etTower.InputType = global::Android.Text.InputTypes.TextFlagCapCharacters;
            }
        }

        /// <summary>
        /// Apply loaded data to the related controls
        /// </summary>
        private void SetupAdditionalInformation()
        {
            // The consumer row is handled by ShowConsumerInformation, which the property-changed
            // handler also calls.
            this.ShowConsumerInformation();

            // Audio and notes rows show counts from the view model.
            btnAudio.Counter = this.ViewModel.AudioCount;
            btnNotes.Counter = ViewModel.AdditionalNotesCount;
            btnSignature.Necessity = this.GetNecessity(ViewModel.IsReceptonSignatureRequired);
            // Each signature row shows the checked icon once its signature exists, otherwise the
            // plain icon.
            btnSignature.DefaultStateBitmapResourceId = ViewModel.HasSignature ? Resource.Drawable.ic_client_signature_checked_16dp : Resource.Drawable.ic_client_signature_16dp;

            // The team member row and its separator appear only when that signature is enabled.
            this.btnTeamMemberSignature.Visibility = this.vwTeamMemberSignatureSeparator.Visibility = ViewModel.IsTeamMemberSignatureEnabled ? ViewStates.Visible : ViewStates.Gone;
            this.btnTeamMemberSignature.DefaultStateBitmapResourceId = ViewModel.HasTeamMemberSignature ? Resource.Drawable.ic_client_signature_checked_16dp : Resource.Drawable.ic_client_signature_16dp;

            this.btnDeliverySignature.Necessity = this.GetNecessity(ViewModel.IsDeliverySignatureRequired);
            // Delivery signature visibility is set on the row alone, with no separator.
            this.btnDeliverySignature.Visibility = this.ViewModel.ShowDeliverySignature ? ViewStates.Visible : ViewStates.Gone;
            this.btnDeliverySignature.DefaultStateBitmapResourceId = ViewModel.HasDeliverySignature ? Resource.Drawable.ic_client_signature_checked_16dp : Resource.Drawable.ic_client_signature_16dp;
        }

        private void SetupHistorySection()
        {
            // The section container and its header follow IsHistorySectionVisible. The two rows
            // inside follow their own flags.
            cpnlHistory.Visibility = ViewModel.IsHistorySectionVisible ? ViewStates.Visible : ViewStates.Gone;
            hsHistory.Visibility = ViewModel.IsHistorySectionVisible ? ViewStates.Visible : ViewStates.Gone;
            btnWarranty.Visibility = ViewModel.IsWarrantyHistoryEnabled ? ViewStates.Visible : ViewStates.Gone;
            // The separator needs both rows. For example, with warranty enabled and order history
            // disabled, only btnWarranty shows and the separator is hidden.
            vwHistorySeparator.Visibility = ViewModel.IsWarrantyHistoryEnabled && ViewModel.IsOrderHistoryEnabled ? ViewStates.Visible : ViewStates.Gone;
            btnOrderHistory.Visibility = ViewModel.IsOrderHistoryEnabled ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Apply loaded data to the related controls
        /// </summary>
        private void SetupVehicleInfo()
        {
            // Returns without changes when no view model is attached.
            if (this.ViewModel == null)
                return;

            // When vehicle info is hidden, only the wrapper is collapsed, and the row values are
            // left as they were.
            if (this.ViewModel.ShowVehicleInfo)
            {
                this.llVehicleDetails.Visibility = ViewStates.Visible;

                this.btnManufacturer.Necessity = this.GetNecessity(ViewModel.IsManufacturerRequired);
                this.btnManufacturer.SelectedCaption = this.ViewModel.ManufacturerString;
                this.btnManufacturer.IsDisabled = !this.ViewModel.CanSelectManufacturer;

                this.btnYear.Necessity = this.GetNecessity(ViewModel.IsYearRequired);
                this.btnYear.SelectedCaption = this.ViewModel.YearString;
                this.btnYear.imgCounter.Selected = this.ViewModel.IsYearSelected;
                this.btnYear.IsDisabled = !this.ViewModel.CanSelectYear;

                this.btnModel.Necessity = this.GetNecessity(ViewModel.IsModelRequired);
                this.btnModel.SelectedCaption = this.ViewModel.ModelString;
                this.btnModel.IsDisabled = !this.ViewModel.CanSelectModel;
                this.btnModel.imgCounter.Selected = this.ViewModel.IsModelSelected;

                // The manufacturer icon is set last, from the same text and selected flag as the
                // ManufacturerString case.
                MakeIcons.SetIconResourceIds(this.ViewModel.ManufacturerString, this.ViewModel.IsManufacturerSelected, this.btnManufacturer.imgCounter);
            }
            else
            {
                this.llVehicleDetails.Visibility = ViewStates.Gone;
            }
        }

        private void ShowConsumerInformation()
        {
            // The visible branch changes only the icon: the empty-info icon, or the checked one
            // when consumer info exists. The hidden branch sets the row to Gone, and no line in
            // this method sets it back to Visible.
            if (this.ViewModel.ShowConsumerInformation)
            {
                this.btnConsumer.DefaultStateBitmapResourceId = this.ViewModel.IsConsumerInfoEmpty ? Resource.Drawable.ic_consumer_16dp : Resource.Drawable.ic_consumer_checked_16dp;
            }
            else
            {
                this.btnConsumer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Show the keyboard for txtRoNumber.
        /// Depending on the settings show either the built-in or the global
        /// keyboard.
        /// </summary>
        private void ShowKeyboardForTxtRoNumber()
        {
            // Both branches move focus to RoNumberFieldModel before the wrong-year check. Focus
            // moves even when no keyboard ends up being shown.
            if (UserSettingsLogic.Instance.UseCustomRoKeyboard)
            {
                // use custom keyboard
                this.HideAllKeyboards();
                // In custom mode, every keyboard is hidden before focus moves, then the big
                // numeric keyboard is attached to the RO EditText. Its closing callback clears the
                // editing flags.
                this.ViewModel.SwitchInputFocusTo(this.ViewModel.RoNumberFieldModel);
                if (this.ViewModel.IsInvalidYearPopupShown)
                    return;

                ((HostActivity)this.Context).ShowBigBumericKeyboard(this.etRoNumber.EditText, this.KeyboardView_KeyboardClosing);
                // The caret moves to the end of existing text. For example, "AB12" has length 4,
                // so SetSelection(4, 4) places it after the last character.
                if (!string.IsNullOrEmpty(this.etRoNumber.EditText.Text))
                {
                    this.etRoNumber.EditText.SetSelection(this.etRoNumber.EditText.Text.Length, this.etRoNumber.EditText.Text.Length);
                }
            }
            else
            {
                 // use android sdk keyboard
                 this.ViewModel.SwitchInputFocusTo(this.ViewModel.RoNumberFieldModel);
                 ((HostActivity)this.Context).HideBigBumericKeyboard();
                 // In system keyboard mode, the big numeric keyboard is hidden after focus moves,
                 // and CmKeyboard opens after a delay of 100.
                 if (this.ViewModel.IsInvalidYearPopupShown)
                     return;

                this.ViewModel.ExecuteAfterDelay(() =>
                {
                    CmKeyboard.Show(this.etRoNumber.EditText);
                }, 100);
            }
        }

        /// <summary>
        /// Show the keyboard for txtTower.
        /// Depending on the settings show either the built-in or the global
        /// keyboard.
        /// </summary>
        private void ShowKeyboardForTxtTower()
        {
            // Same flow as ShowKeyboardForTxtRoNumber, using the tower setting, TowerFieldModel
            // and etTower. Both share one closing callback.
            if (UserSettingsLogic.Instance.UseNumericTowerKeyboard)
            {
                // use custom keyboard
                this.HideAllKeyboards();
                this.ViewModel.SwitchInputFocusTo(this.ViewModel.TowerFieldModel);
                if (this.ViewModel.IsInvalidYearPopupShown)
                    return;

                ((HostActivity)this.Context).ShowBigBumericKeyboard(this.etTower.EditText, this.KeyboardView_KeyboardClosing);
                // The caret moves to the end of existing tower text, as in the RO case.
                if (!string.IsNullOrEmpty(this.etTower.EditText.Text))
                {
                    this.etTower.EditText.SetSelection(this.etTower.EditText.Text.Length, this.etTower.EditText.Text.Length);
                }
            }
            else
            {
                // use android sdk keyboard
                this.ViewModel.SwitchInputFocusTo(this.ViewModel.TowerFieldModel);
                ((HostActivity)this.Context).HideBigBumericKeyboard();
                if (this.ViewModel.IsInvalidYearPopupShown)
                    return;

                this.ViewModel.ExecuteAfterDelay(() =>
                {
                    CmKeyboard.Show(this.etTower.EditText);
                }, 100);
            }
        }

        /// <summary>
        /// Closes the screen to return to the appointment detail screen
        /// </summary>
        private void ShowCreatedInspection()
        {
            // Switches the main view model's current tab to Jobs before this screen closes.
            LogHelper.LogUserActivity();
            IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Jobs;
            this.Close(false);
        }

        /// <summary>
        /// Displays a common error for inspection creation failure on the server
        /// </summary>
        /// <param name="error"></param>
        private void ShowErrorPopup(string error)
        {
            // Uses the _ErrorPopup field with no reset, unlike the validation and not-found
            // handlers.
            CmInfoPopup.Show(this.rlRoot, ref this._ErrorPopup, CmMessages.Reception.OrderCreationErrorTitle, string.Format(CmMessages.Reception.OrderCreationErrorMessage, error), CmMessages.Common.Close, null);
        }

        /// <summary>
        /// Generic bool to necessity convertion helper
        /// </summary>
        /// <param name="isRequired"></param>
        /// <returns></returns>
        private FieldNecessity GetNecessity(bool isRequired)
        {
            // Maps true to Required and false to None. No other necessity value is produced here.
            FieldNecessity ret = FieldNecessity.None;
            if (isRequired)
                ret = FieldNecessity.Required;

            return ret;
        }
        /// <summary>
        /// Common visual for all expand buttons in this screen
        /// </summary>
        /// <param name="pnl"></param>
        /// <param name="btn"></param>
        private void HandleExpandButtonClick(CollapcePanel pnl, HeaderSectionCollapced btn)
        {
            // The collapsed state is read before Toggle, so the header gets the new state. A
            // collapsed panel becomes expanded and gets SetExpanded(true), an expanded one gets
            // false.
            bool wasCollapsed = pnl.IsCollapced;
            pnl.Toggle(animated: true);
            btn.SetExpanded(wasCollapsed, true);
        }

        /// <summary>
        /// Shared closing callback for the big numeric keyboard. It clears the editing flag on both
        /// the RO and tower field models, whichever field opened the keyboard, and does nothing
        /// when no view model is attached.
        /// </summary>
        private void KeyboardView_KeyboardClosing()
        {
            if (ViewModel != null)
            {
                ViewModel.RoNumberFieldModel.IsEditing = false;
                ViewModel.TowerFieldModel.IsEditing = false;
            }
        }
    }
}
