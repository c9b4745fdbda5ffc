using Android.App;
using Android.Views;
using Android.Widget;
using WellaVik.Android.Common.Controls;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Controls.Popups;
using WellaVik.AndroidUI.Views.Appointments;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection.Checklist;
using WellaVik.AndroidUI.Views.Inspection.Reception;
using WellaVik.AndroidUI.Views.Inspection.RoAndVin;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.Tests.Server;
using WellaVik.UiController.Models.Inspection;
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
		private readonly ServerFixture _Server;

		public ReceptionScreensTests(ServerFixture server)
		{
			_Server = server;
		}

		private HostActivity StartSignedIn()
		{
			StartApplication(_Server.AppInfo.BaseApiUrl);
			UserLogic.LogIn(null, "ana.torres@taller-demo.example", "Recepcion#2026", "Taller Demo Norte", false);
			return Start();
		}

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

		private static string Field(View screen, int id) => ((CmRowEditableVehicleReceptionInput)screen.FindViewById(id)).EditText.Text;

		private static string Choice(View screen, int id) => ((CmRowButtonCounterTitleNecessityArrow)screen.FindViewById(id)).SelectedCaption;

		[Fact]
		public void TodaysAppointmentsShow_ReceivingOneFillsTheReceptionAndItsOrderGetsTheServersNumber()
		{
			var host = StartSignedIn();
			Until(() => All<AppointmentItemView>(host.ScreenStack.CurrentScreen).Count == 2);
			var rows = All<AppointmentItemView>(host.ScreenStack.CurrentScreen);
			Assert.Equal(new[] { "09:30 1001", "12:00 1002" }, rows.Select(r => r.FindViewById<TextView>(Resource.Id.lblTime).Text + " " + r.FindViewById<TextView>(Resource.Id.lblNumber).Text));

			Tap(rows[0].FindViewById(Resource.Id.llAppointment));
			var reception = Assert.IsType<ReceptionView>(host.ScreenStack.CurrentScreen);
			Assert.IsType<AppointmentReceptionViewModel>(reception.DataContext);
			Until(() => Field(reception, Resource.Id.etTypedVin) == "3N1CN7AD5JL812345");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa");
			Until(() => reception.FindViewById(Resource.Id.btnOrderType).Enabled);
			Assert.Equal("ABC-123-A", Field(reception, Resource.Id.etPlates));

			Tap(reception.FindViewById(Resource.Id.btnOrderType));
			Tap(All<SelectableItemTemplate>(reception)[0]);
			Assert.Equal("Servicio", Choice(reception, Resource.Id.btnOrderType));
			Tap(reception.FindViewById(Resource.Id.btnRightButton));
			Until(() => host.ScreenStack.CurrentScreen is not ReceptionView);

			// The Jobs tab is now the checklist of the inspection that has the server's order number.
			Until(() => All<InspectionView>(host.ScreenStack.CurrentScreen).Any());
			var order = _Server.State.GetOrderHistory(new OrderHistoryRequest { Vin = "3N1CN7AD5JL812345" }).OrderList.Last();
			Assert.Equal(order.OrderNumber, InspectionEditLogic.GetCurrentlyEdited().RoNumber);
			Assert.Equal(("Laura", "Nissan", "ABC-123-A"), (order.FirstName, order.Brand, order.Plates));
			Close(host);
		}

		[Fact]
		public void WalkInReceptionReportsAnUnknownVin_ASeededOneFillsCustomerAndVehicleAndListsItsHistory()
		{
			var host = StartSignedIn();
			Tap(host.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab));
			var reception = All<ReceptionView>(host.ScreenStack.CurrentScreen).Single();
			Assert.IsType<InspectionReceptionViewModel>(reception.DataContext);

			void EnterVin(string vin)
			{
				Tap(reception.FindViewById(Resource.Id.etTypedVin));
				((CmRowEditableVehicleReceptionInput)reception.FindViewById(Resource.Id.etTypedVin)).EditText.Text = vin;
				Tap(reception.FindViewById(Resource.Id.btnRightButton));
			}

			EnterVin("00000000000000000");
			// The lookup ends with the CMOS step, which decodes the VIN the reception holds then: the next VIN waits for it.
			Until(() => All<CmInfoPopup>(reception).Any(p => p.IsShown && p.FindViewById<TextView>(Resource.Id.lblMessage).Text == "No repair order data was found for this VIN."));
			Assert.Contains("No vehicle information was found in the DMS for this VIN.", All<CmInfoPopup>(reception).Select(p => p.FindViewById<TextView>(Resource.Id.lblMessage).Text));
			All<CmInfoPopup>(reception).ForEach(p => p.Cancel(false));

			EnterVin("3N1CN7AD5JL812345");
			Until(() => Choice(reception, Resource.Id.btnModel) == "Versa");
			Until(() => InspectionConsumerInfoLogic.GetForInspection(((ReceptionViewModelBase)reception.DataContext).InspectionId) is { } customer && customer.FirstName + " " + customer.LastName == "Laura Méndez");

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
		public void PlatesReadFromAPhotoGoToTheReception()
		{
			var host = StartSignedIn();
			Tap(host.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab));
			var reception = All<ReceptionView>(host.ScreenStack.CurrentScreen).Single();
			Tap(reception.FindViewById(Resource.Id.btnScanPlates));
			var scanner = Assert.IsType<PlateScannerView>(host.ScreenStack.CurrentScreen);

			var comment = System.Text.Encoding.UTF8.GetBytes("abc123");
			var photo = Path.Combine(Path.GetTempPath(), "plate-" + Guid.NewGuid().ToString("N") + ".jpg");
			File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xFE, 0, (byte)(comment.Length + 2) }.Concat(comment).Concat(new byte[] { 0xFF, 0xD9 }).ToArray());
			Instrumentation.Instance.CameraPhoto = photo;
			try
			{
				Tap(scanner.FindViewById(Resource.Id.btnPhoto));
			}
			finally
			{
				Instrumentation.Instance.CameraPhoto = null;
			}
			Until(() => host.ScreenStack.CurrentScreen is not PlateScannerView);
			Until(() => Field(reception, Resource.Id.etPlates) == "ABC123");
			Close(host);
		}
	}
}
