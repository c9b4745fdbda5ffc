/*
 * Runs reception work end to end through the app's screens against the fixture's server. Each test
 * starts the app pointed at that server and signs a user in. It then taps views, types text and
 * waits on conditions until the screen stack and view models reach the expected state. Results are
 * checked on screen, in the stored inspection and its customer info, and in the server's state.
 * Helpers find views by id or by type through a depth-first walk, and a camera picture can be set
 * for the span of one action. Every test ends by closing its host.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using WellaVik.Android.Common.Controls;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Controls;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Views.Appointments;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection.Checklist;
using WellaVik.AndroidUI.Views.Inspection.Reception;
using WellaVik.AndroidUI.Views.Inspection.RoAndVin;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.DataContract.WebApi.TowerStatus.Dto;
using WellaVik.Tests.Server;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.ViewModels.Appointments;
using WellaVik.UiController.ViewModels.Inspection.Reception;
using OrmTest;
using WellaVik.Business.Logic;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The reception jobs through the app's screens, signed in, against the fixture's server.
	/// </summary>
	[Collection("Database")]
	public class ReceptionScreensTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// The shared server fixture: the app is started with its address, and the tests read its
		/// state to check orders and towers.
		/// </summary>
		private readonly ServerFixture _Server;

		public ReceptionScreensTests(ServerFixture server)
		{
			_Server = server;
		}

		/// <summary>
		/// StartApplication is given the server address before the login, so the sign-in and the
		/// screens started afterwards use this fixture's server.
		/// </summary>
		private HostActivity StartSignedIn()
		{
			StartApplication(_Server.AppInfo.BaseApiUrl);
			UserLogic.LogIn(null, "ana.torres@taller-demo.example", "Recepcion#2026", "Taller Demo Norte", false);
			return Start();
		}

		/// <summary>
		/// Signed in, the Jobs tab: a walk-in reception.
		/// </summary>
		private ReceptionView StartWalkInReception(out HostActivity host)
		{
			host = StartSignedIn();
			Tap(host.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab));
			// Single fails the test if the Jobs tab holds no reception view or more than one.
			return All<ReceptionView>(host.ScreenStack.CurrentScreen).Single();
		}

		/// <summary>
		/// The picture is in front of the device's camera while the action runs.
		/// </summary>
		private static void WithCameraPhoto(string picture, Action action)
		{
			// The picture is set only while the action runs. The finally block clears it even when
			// the action throws, so a failing test cannot leave it in place for the next one.
			Instrumentation.Instance.CameraPhoto = picture;
			try
			{
				action();
			}
			finally
			{
				Instrumentation.Instance.CameraPhoto = null;
			}
		}

		/// <summary>
		/// Walks the tree depth first, root included, each parent before its children and children
		/// in layout order. The resulting order is stable, so tests can index it, as in picking the
		/// first order type with [0].
		/// </summary>
		private static List<T> All<T>(View root) where T : View
		{
			var found = new List<T>();
			if (root is T match)
				found.Add(match);
			if (root is ViewGroup group)
				for (int i = 0; i < group.ChildCount; i++)
					found.AddRange(All<T>(group.GetChildAt(i)));
			return found;
		}

		/// <summary>
		/// Both helpers cast the view found by id, so an id that belongs to a different row type
		/// throws instead of returning text.
		/// </summary>
		private static string Field(View screen, int id) => ((CmRowEditableVehicleReceptionInput)screen.FindViewById(id)).EditText.Text;

		private static string Choice(View screen, int id) => ((CmRowButtonCounterTitleNecessityArrow)screen.FindViewById(id)).SelectedCaption;

		/// <summary>
		/// The row is tapped before its text is set, as a user would do, and it is looked up again
		/// after the tap.
		/// </summary>
		private static void Type(View screen, int id, string text)
		{
			Tap(screen.FindViewById(id));
			((CmRowEditableVehicleReceptionInput)screen.FindViewById(id)).EditText.Text = text;
		}

		/// <summary>
		/// The nav bar's right button submits the typed VIN.
		/// </summary>
		private static void EnterVin(View reception, string vin)
		{
			Type(reception, Resource.Id.etTypedVin, vin);
			Tap(reception.FindViewById(Resource.Id.btnRightButton));
		}

		[Fact]
		public void TodaysAppointmentsShow_ReceivingOneFillsTheReceptionAndItsOrderGetsTheServersNumberAndTheTowerBeingTyped()
		{
			var host = StartSignedIn();
			// Appointments load asynchronously, so the rows are read only once both have appeared.
			// The expected time and number pairs come from the server fixture's data.
			Until(() => All<AppointmentItemView>(host.ScreenStack.CurrentScreen).Count == 2);
			var rows = All<AppointmentItemView>(host.ScreenStack.CurrentScreen);
			Assert.Equal(new[] { "09:30 1001", "12:00 1002" }, rows.Select(r => r.FindViewById<TextView>(Resource.Id.lblTime).Text + " " + r.FindViewById<TextView>(Resource.Id.lblNumber).Text));

			// Tapping the first appointment opens a reception bound to an appointment view model,
			// which fills the VIN, model, plates and order type from that appointment.
			Tap(rows[0].FindViewById(Resource.Id.llAppointment));
			var reception = Assert.IsType<ReceptionView>(host.ScreenStack.CurrentScreen);
			Assert.IsType<AppointmentReceptionViewModel>(reception.DataContext);
			// These values arrive asynchronously, so each is waited for. The plates are asserted
			// directly once the order type button is enabled.
			Until(() => Field(reception, Resource.Id.etTypedVin) == "3N1CN7AD5JL812345");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa");
			Until(() => reception.FindViewById(Resource.Id.btnOrderType).Enabled);
			Assert.Equal("ABC-123-A", Field(reception, Resource.Id.etPlates));

			Tap(reception.FindViewById(Resource.Id.btnOrderType));
			// The first item in the opened list is Servicio, the value the next assertion expects.
			Tap(All<SelectableItemTemplate>(reception)[0]);
			Assert.Equal("Servicio", Choice(reception, Resource.Id.btnOrderType));
			Type(reception, Resource.Id.etTower, "77");
			// The reception stays busy until the order exists: loading ends with the inspection holding its number.
			var model = (AppointmentReceptionViewModel)reception.DataContext;
			// Records whether the inspection already holds a repair order number at the first
			// moment IsLoading turns false. The null check stops later changes from overwriting
			// that first reading, and Assert.True fails if it is still null.
			bool? numberedWhenLoaded = null;
			model.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(model.IsLoading) && !model.IsLoading && numberedWhenLoaded == null)
					numberedWhenLoaded = !string.IsNullOrEmpty(InspectionLogic.GetById(model.InspectionId).RoNumber);
			};
			Tap(reception.FindViewById(Resource.Id.btnRightButton));
			// Done takes the app away from the reception, and only after that is the recorded
			// reading checked.
			Until(() => host.ScreenStack.CurrentScreen is not ReceptionView);
			Assert.True(numberedWhenLoaded);

			// The Jobs tab is now the checklist of the inspection that has the server's order number.
			Until(() => All<InspectionView>(host.ScreenStack.CurrentScreen).Any());
			// The last order in the server's history for this VIN is the one this reception
			// created.
			var order = _Server.State.GetOrderHistory(new OrderHistoryRequest { Vin = "3N1CN7AD5JL812345" }).OrderList.Last();
			Assert.Equal(order.OrderNumber, InspectionEditLogic.GetCurrentlyEdited().RoNumber);
			// The order carries the appointment's customer first name, brand and plates.
			Assert.Equal(("Laura", "Nissan", "ABC-123-A"), (order.FirstName, order.Brand, order.Plates));
			// The tower typed as 77 is marked on the server as used by that order.
			Assert.Equal(order.OrderNumber, _Server.State.GetTowerStatus(new TowerStatusRequest { TowerNumber = "77" }).UsedByOrder);
			Close(host);
		}

		[Fact]
		public void UserWithoutAppointmentRightsSeesNone_DoneOnAnAppointmentsReceptionDoesNotThrow()
		{
			StartApplication(_Server.AppInfo.BaseApiUrl);
			// This user sees no appointments. Waiting for Items to be non-null tells an empty
			// loaded list apart from one that has not loaded yet.
			UserLogic.LogIn(null, "luis.gomez@taller-demo.example", "Mecanico#2026", "Taller Demo Norte", false);
			var host = Start();
			Until(() => All<AppointmentsView>(host.ScreenStack.CurrentScreen).Single().DataContext is AppointmentsViewModel { Items: not null });
			Assert.Empty(All<AppointmentItemView>(host.ScreenStack.CurrentScreen));

			// Opens the appointment's reception directly, since this user has no row to tap.
			IocHelper.Get<IApp>().ShowView<AppointmentReceptionViewModel>(null, new AppointmentReceptionViewModel.ConstructorArg { AppointmentId = "A-1001", AppointmentNumber = "1001" }, false);
			var reception = Assert.IsType<ReceptionView>(host.ScreenStack.CurrentScreen);
			Tap(reception.FindViewById(Resource.Id.btnRightButton));
			// Done leaves the reception as the current screen; the test only needs the tap not to
			// throw.
			Assert.Same(reception, host.ScreenStack.CurrentScreen);
			Close(host);
		}

		[Fact]
		public void WalkInReception_ANewVinDropsTheFormerVehicle_BackClosesAPopupFirst_TheOrderCreatedShowsTheChecklist()
		{
			var host = StartSignedIn();
			Tap(host.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab));
			var reception = All<ReceptionView>(host.ScreenStack.CurrentScreen).Single();
			EnterVin(reception, "3N1CN7AD5JL812345");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa" && Field(reception, Resource.Id.etPlates) == "ABC-123-A");

			// Once a vehicle is loaded, tapping the VIN field asks for confirmation. -1 is the
			// dialog's positive button, which accepts dropping the former vehicle.
			Tap(reception.FindViewById(Resource.Id.etTypedVin));
			Tap(Dialog.ShownDialogs.OfType<AlertDialog>().Single().GetButton(-1));
			EnterVin(reception, "WVWZZZ1KZ8W123456");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Golf");
			// The former vehicle's plates are cleared instead of being kept for the new VIN.
			Assert.Equal("", Field(reception, Resource.Id.etPlates));
			// Info popups left over from the lookup are dismissed before the next steps.
			All<CmInfoPopup>(reception).ForEach(p => p.Cancel(false));

			Tap(reception.FindViewById(Resource.Id.btnOrderType));
			Tap(All<SelectableItemTemplate>(reception)[0]);
			// Opening the order type popup a second time leaves it shown. The back press below
			// must close that popup instead of finishing the activity.
			Tap(reception.FindViewById(Resource.Id.btnOrderType));
			host.OnBackPressed();
			Assert.False(host.IsFinishing);
			Assert.DoesNotContain(All<CmSelectItemPopup>(reception), p => p.IsShown);

			Tap(reception.FindViewById(Resource.Id.btnRightButton));
			// Creating the order ends with the inspection view visible and the edited inspection
			// numbered.
			Until(() => All<InspectionView>(host.ScreenStack.CurrentScreen).Any(v => v.Visibility == ViewStates.Visible));
			Assert.False(string.IsNullOrEmpty(InspectionEditLogic.GetCurrentlyEdited().RoNumber));
			Close(host);
		}

		[Fact]
		public void WalkInReceptionReportsAnUnknownVin_ASeededOneFillsCustomerAndVehicleAndListsItsHistory()
		{
			var reception = StartWalkInReception(out var host);
			Assert.IsType<InspectionReceptionViewModel>(reception.DataContext);

			// A VIN the server has no data for yields two info messages, one for repair orders and
			// one for the DMS vehicle lookup.
			EnterVin(reception, "00000000000000000");
			// The lookup ends with the CMOS step, which decodes the VIN the reception holds then: the next VIN waits for it.
			Until(() => All<CmInfoPopup>(reception).Any(p => p.IsShown && p.FindViewById<TextView>(Resource.Id.lblMessage).Text == "No repair order data was found for this VIN."));
			Assert.Contains("No vehicle information was found in the DMS for this VIN.", All<CmInfoPopup>(reception).Select(p => p.FindViewById<TextView>(Resource.Id.lblMessage).Text));
			All<CmInfoPopup>(reception).ForEach(p => p.Cancel(false));

			EnterVin(reception, "3N1CN7AD5JL812345");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa");
			// The customer is read from the stored consumer info of the reception's inspection,
			// which shows the lookup saved it locally and not only on screen.
			Until(() => InspectionConsumerInfoLogic.GetForInspection(((ReceptionViewModelBase)reception.DataContext).InspectionId) is { } customer && customer.FirstName + " " + customer.LastName == "Laura Méndez");

			// Warranty lists the seeded vehicle's two descriptions in walk order. Back then
			// returns to the reception before the order history is opened.
			Tap(reception.FindViewById(Resource.Id.btnWarranty));
			Until(() => All<TextView>(host.ScreenStack.CurrentScreen).Any(t => t.Id == Resource.Id.lblDescription));
			Assert.Equal(new[] { "Cambio de bomba de agua", "Revisión de sensor de oxígeno" }, All<TextView>(host.ScreenStack.CurrentScreen).Where(t => t.Id == Resource.Id.lblDescription).Select(t => t.Text));
			host.OnBackPressed();
			Tap(reception.FindViewById(Resource.Id.btnOrderHistory));
			Until(() => All<TextView>(host.ScreenStack.CurrentScreen).Any(t => t.Id == Resource.Id.lblName));
			Assert.Contains("Laura Méndez", All<TextView>(host.ScreenStack.CurrentScreen).Where(t => t.Id == Resource.Id.lblName).Select(t => t.Text));
			Close(host);
		}

		[Fact]
		public void WalkInReception_ATapOnTheHistoryHeaderFoldsIt_ADragOffAButtonDoesNotSwallowTheNextTap()
		{
			var reception = StartWalkInReception(out var host);
			EnterVin(reception, "3N1CN7AD5JL812345");
			// The history header is tapped only once it is visible, which requires the VIN lookup
			// to have finished.
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa" && reception.FindViewById(Resource.Id.hsHistory).Visibility == ViewStates.Visible);

			var history = reception.FindViewById<CollapcePanel>(Resource.Id.cpnlHistory);
			// Only a change of state is checked, so the test holds whichever way the panel starts.
			var collapsed = history.IsCollapced;
			Tap(reception.FindViewById(Resource.Id.hsHistory));
			Assert.NotEqual(collapsed, history.IsCollapced);

			// A drag that leaves the scan button and ends in Cancel.
			var scanVin = reception.FindViewById(Resource.Id.btnScanVin);
			// Down at (1, 1) inside the button, a move to x = -50 past its left edge, then Cancel:
			// a gesture that never becomes a click.
			scanVin.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
			scanVin.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, -50, 1, 0));
			scanVin.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Cancel, -50, 1, 0));
			// The next tap, on another button, must still open the consumer screen.
			Tap(reception.FindViewById(Resource.Id.btnConsumer));
			Assert.IsType<ConsumerView>(host.ScreenStack.CurrentScreen);
			Close(host);
		}

		[Fact]
		public void PlatesReadFromAPhotoGoToTheReception()
		{
			var reception = StartWalkInReception(out var host);
			Tap(reception.FindViewById(Resource.Id.btnScanPlates));
			var scanner = Assert.IsType<PlateScannerView>(host.ScreenStack.CurrentScreen);

			var comment = System.Text.Encoding.UTF8.GetBytes("abc123");
			// A unique name in the temp directory keeps one run from picking up an older photo.
			var photo = Path.Combine(Path.GetTempPath(), "plate-" + Guid.NewGuid().ToString("N") + ".jpg");
			// The test expects the text written into this file, abc123, to reach the reception as
			// the plates ABC123.
			File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xFE, 0, (byte)(comment.Length + 2) }.Concat(comment).Concat(new byte[] { 0xFF, 0xD9 }).ToArray());
			WithCameraPhoto(photo, () => Tap(scanner.FindViewById(Resource.Id.btnPhoto)));
			// The scanner screen closes by itself once the plates are read, returning to the
			// reception.
			Until(() => host.ScreenStack.CurrentScreen is not PlateScannerView);
			Until(() => Field(reception, Resource.Id.etPlates) == "ABC123");
			Close(host);
		}

		[Fact]
		public void VinReadFromTheCameraPreviewFillsTheReceptionsVinAndVehicle()
		{
			var reception = StartWalkInReception(out var host);

			// A Code 128 barcode of the VIN as a greyscale picture (PGM) in front of the camera.
			var barcode = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 100, Margin = 20 } }.Write("1HGCM82633A004352");
			var picture = Path.Combine(Path.GetTempPath(), "vin-" + Guid.NewGuid().ToString("N") + ".pgm");
			// The writer gives four bytes per pixel. Keeping every fourth byte keeps one channel,
			// which is enough for black and white bars, so a W by H picture shrinks from 4·W·H
			// bytes to the W·H single bytes that a P5 PGM with maximum value 255 expects.
			File.WriteAllBytes(picture, System.Text.Encoding.ASCII.GetBytes($"P5\n{barcode.Width} {barcode.Height}\n255\n").Concat(barcode.Pixels.Where((b, i) => i % 4 == 0)).ToArray());
			// Opening the scanner, checking it and waiting for it to close all happen while the
			// picture is set, because the scanner reads from the preview while it is open.
			WithCameraPhoto(picture, () =>
			{
				Tap(reception.FindViewById(Resource.Id.btnScanVin));
				Assert.IsType<VinScannerView>(host.ScreenStack.CurrentScreen);
				Until(() => host.ScreenStack.CurrentScreen is not VinScannerView);
			});
			// The decoded VIN reaches the view model's ScannedVin, and the vehicle lookup then
			// sets the model to Accord.
			Assert.Equal("1HGCM82633A004352", ((ReceptionViewModelBase)reception.DataContext).ScannedVin);
			Until(() => Choice(reception, Resource.Id.btnModel) == "Accord");
			Close(host);
		}

		[Fact]
		public void MobileChangedInTheCustomerScreen_KeptAfterReopening()
		{
			var reception = StartWalkInReception(out var host);
			// Looks the row up on the current screen at every call, so it follows whichever screen
			// is on top, then takes the text input inside that row.
			EditText Input(int id) => host.ScreenStack.CurrentScreen.FindViewById(id).FindViewById<EditText>(Resource.Id.txtTextInput);

			Tap(reception.FindViewById(Resource.Id.btnConsumer));
			Assert.IsType<ConsumerView>(host.ScreenStack.CurrentScreen);
			Tap(Input(Resource.Id.inputPhone));
			Input(Resource.Id.inputPhone).Text = "5599998888";
			// Tapping the landline input moves on from the phone field; the save button is then
			// awaited before it is tapped.
			Tap(Input(Resource.Id.inputLandline));
			Until(() => host.ScreenStack.CurrentScreen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton.Enabled);
			Tap(host.ScreenStack.CurrentScreen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton);
			Until(() => host.ScreenStack.CurrentScreen is not ConsumerView);

			// Reopened from the reception, the consumer screen must show the number that was
			// saved.
			Tap(reception.FindViewById(Resource.Id.btnConsumer));
			Assert.IsType<ConsumerView>(host.ScreenStack.CurrentScreen);
			Assert.Equal("5599998888", Input(Resource.Id.inputPhone).Text);
			Close(host);
		}

		[Fact]
		public void UnsavedMobileInTheCustomerScreen_KeptWhenTheActivityIsRestored()
		{
			var reception = StartWalkInReception(out var host);
			EditText Input(HostActivity activity, int id) => activity.ScreenStack.CurrentScreen.FindViewById(id).FindViewById<EditText>(Resource.Id.txtTextInput);
			bool SaveEnabled(HostActivity activity) => activity.ScreenStack.CurrentScreen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton.Enabled;

			Tap(reception.FindViewById(Resource.Id.btnConsumer));
			Tap(Input(host, Resource.Id.inputPhone));
			Input(host, Resource.Id.inputPhone).Text = "5599998888";
			Tap(Input(host, Resource.Id.inputLandline));
			Until(() => SaveEnabled(host));
			// The activity's state is saved into a bundle before the host closes. A new host
			// started with that bundle must restore the consumer screen with the unsaved phone and
			// the save button still enabled.
			var state = new Bundle();
			Instrumentation.Instance.CallActivityOnSaveInstanceState(host, state);
			Close(host);

			var restored = Start(state);
			Assert.IsType<ConsumerView>(restored.ScreenStack.CurrentScreen);
			Assert.Equal("5599998888", Input(restored, Resource.Id.inputPhone).Text);
			Assert.True(SaveEnabled(restored));
			Close(restored);
		}

		[Fact]
		public void DeliveryDatePickedInTheDialogIsShown()
		{
			var reception = StartWalkInReception(out var host);

			Tap(reception.FindViewById(Resource.Id.dpDate));
			// Assert.Single fails unless exactly one date picker dialog is open.
			var dialog = Assert.Single(Dialog.ShownDialogs.OfType<DatePickerDialog>());
			var date = DateTime.Today.AddDays(3);
			// Android date pickers take a zero-based month, hence Month - 1: a date in March is
			// passed as month 2.
			dialog.DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
			Tap(dialog.GetButton((int)global::Android.Content.DialogButtonType.Positive));

			Assert.Equal(date, ((ReceptionViewModelBase)reception.DataContext).SelectedDeliveryDate);
			// The row shows the view model's formatted delivery date string.
			Assert.Equal(((ReceptionViewModelBase)reception.DataContext).SelectedDeliveryDateString, Choice(reception, Resource.Id.dpDate));
			Close(host);
		}
	}
}
