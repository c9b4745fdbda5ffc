/*
 * Tests vehicle reception against the fixture's server: walk-in validation and order creation,
 * vehicle lookup by VIN and by plates, and how a customer search query is sent. The constructor
 * gives each test a fresh database, a runner that runs everything at once, and saved app settings
 * with appointments and reception integration on. Commands on the bus reach handlers built on
 * proxies over the fixture's invocator. A recorder on the same bus collects the vehicle info
 * events in arrival order for the assertions.
 */
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Other;
using WellaVik.Business.Inspections.CommandStack.Handlers.Appointments;
using WellaVik.Business.Inspections.CommandStack.Handlers.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.VehicleInfo;
using WellaVik.Business.Inspections.QueryStack.Services;
using WellaVik.Business.Inspections.QueryStack.Services.Appointments;
using WellaVik.Business.Inspections.QueryStack.Services.CustomerSearch;
using WellaVik.Business.Inspections.QueryStack.Services.OrderTypes;
using WellaVik.Business.Inspections.QueryStack.Services.VehicleInfo.Enums;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Other;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Notifications;
using WellaVik.Tests.Server;
using WellaVik.UiController.Interfaces;
using WellaVik.WcfClient.Api.OrderTypes;
using WellaVik.WcfClient.WebApi.Appointment;
using WellaVik.WcfClient.WebApi.CustomerSearch;
using WellaVik.WcfClient.WebApi.VehicleInfo;
using WellaVik.WebApi.WebProxies.Orders;
using Xunit;

namespace WellaVik.Tests.Reception
{
	[Collection("Database")]
	public class ReceptionTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// A VIN that the tests expect to be found in neither the DMS nor CMOS.
		/// </summary>
		private const string UnknownVin = "00000000000000000";
		private readonly ServerFixture _Server;
		private readonly MessageBus _Bus = new MessageBus();
		/// <summary>
		/// Filled by the recorder in arrival order; the lookup test checks that order.
		/// </summary>
		private readonly List<object> _Events = new List<object>();

		private class Dirs : IDirectoryProvider
		{
			readonly string _Root = Path.Combine(Path.GetTempPath(), "wellavik-" + Guid.NewGuid().ToString("N"));
			public string GetDataRootDirectory() => _Root;
			public string GetMediaRootDirectory() => _Root;
			public string GetNewPhotoFileName() => null;
			public string GetNewVideoFileName() => null;
			public string GetNewAudioFileName() => null;
			public void CleanTemporaryDirectory() { }
		}

		/// <summary>
		/// Delayed actions also run at once, so nothing waits on a timer.
		/// </summary>
		private class Runner : IBackgroundThreadRunner
		{
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) => action();
		}

		private class View : IView
		{
			public bool Closed;
			public void RefreshScreen() { }
			public void Close(bool goToMainScreen = false) => Closed = true;
		}

		/// <summary>
		/// Each handler locks the list, since events may arrive off the test thread while WaitFor
		/// polls it.
		/// </summary>
		private class Recorder : IHandleMessage<VehicleInfoFoundEvent>, IHandleMessage<VehicleInfoNotFoundInDmsEvent>, IHandleMessage<VehicleInfoNotFoundInCmosEvent>
		{
			private readonly List<object> _Events;
			public Recorder(List<object> events) => _Events = events;
			public void Handle(VehicleInfoFoundEvent evt) { lock (_Events) _Events.Add(evt); }
			public void Handle(VehicleInfoNotFoundInDmsEvent evt) { lock (_Events) _Events.Add(evt); }
			public void Handle(VehicleInfoNotFoundInCmosEvent evt) { lock (_Events) _Events.Add(evt); }
		}

		/// <summary>
		/// Stores the last three arguments and answers with no customers, so the search service can
		/// be checked without a server.
		/// </summary>
		private class SearchSpy : ICustomerSearchWebService
		{
			public (string, string, string) Sent;
			public Task<SearchCustomerResponse> Search(string vin = null, string plates = null, string mobile = null)
			{
				Sent = (vin, plates, mobile);
				return Task.FromResult(new SearchCustomerResponse { Customers = new List<CustomerDto>() });
			}
		}

		public ReceptionTests(ServerFixture server)
		{
			_Server = server;
			DbContext.Initialize(new Dirs());
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(new Runner());
			CoreSetup.RegisterGoProLogic();
			IocHelper.RegisterInstance<IMessageBus>(_Bus);
			IocHelper.RegisterInstance<ICustomerSearchService>(new CustomerSearchService(new CustomerSearchWebServiceProxy(server.Invocator, server.AppInfo)));
			var state = AppStateLogic.Instance;
			// Both switches are set and saved before any handler or view model is built.
			state.AllowSeeAppointments = state.VehicleReceptionIntegrationEnabled = true;
			AppStateLogic.Save();

			_Bus.Subscribe(new CreateOrderCommandHandler(_Bus, new CreateOrderWebServiceProxy(server.Invocator, server.AppInfo)));
			_Bus.Subscribe(new GetVehicleInfoCommandHandler(_Bus, new VehicleInfoWebServiceProxy(server.Invocator, server.AppInfo)));
			// The customer change handler is found by name in the namespace of
			// GetVehicleInfoCommandHandler and built by the container.
			_Bus.Subscribe(IocHelper.Get(typeof(GetVehicleInfoCommandHandler).Assembly.GetType(typeof(GetVehicleInfoCommandHandler).Namespace + ".ChangeInspectionCustomerCommandHandler"), null));
			_Bus.Subscribe(new Recorder(_Events));
		}

		private IAppointmentsQueryService Appointments() => new AppointmentsQueryService(new AppointmentWebServiceProxy(_Server.Invocator, _Server.AppInfo));

		private IOrderTypeService OrderTypes() => new OrderTypeService(new OrderTypeWebServiceProxy(_Server.Invocator, _Server.AppInfo));

		/// <summary>
		/// Polls every 20 ms for up to 60 seconds, then asserts once more, so a timeout fails with
		/// the condition false.
		/// </summary>
		private static void WaitFor(Func<bool> condition)
		{
			var until = DateTime.Now.AddSeconds(60);
			while (!condition() && DateTime.Now < until)
				Thread.Sleep(20);
			Assert.True(condition());
		}

		[Fact]
		public void WalkIn_IsValidatedAgainstTheShopsRequiredFields_ThenCreatedInTheDms()
		{
			// With VIN and tower required, an empty Apply fails with both field names, joined by a
			// comma and a space.
			new SqliteRepository<ReceptionSettings>().Save(new ReceptionSettings { IsVinRequired = true, IsTowerRequired = true });
			var vm = new InspectionReceptionViewModel(_Bus, Appointments(), new DeliveryTimeService(new DateTimeProvider()), OrderTypes());
			var view = new View();
			vm.View = view;
			string failed = null;
			vm.ValidationFailed += (s, e) => failed = e;
			vm.OnShow();

			vm.Apply();
			Assert.Equal("VIN, Tower", failed);

			// Focus moves to the tower field before typing and away after the VIN edit. The test
			// then waits for the CMOS not-found event, which marks the end of the lookup for that
			// VIN.
			vm.SwitchInputFocusTo(vm.TowerFieldModel);
			vm.TowerFieldModel.Value = "31";
			vm.EditVin("JH4KA8260MC000777");
			vm.SwitchInputFocusTo(null);
			WaitFor(() => _Events.OfType<VehicleInfoNotFoundInCmosEvent>().Any());
			failed = null;
			// Once an order type is chosen, Apply passes validation and the view closes after the
			// order is made.
			vm.SelectedOrderType = vm.OrderTypeList.First();
			vm.Apply();

			Assert.Null(failed);
			WaitFor(() => view.Closed);
			var inspection = InspectionLogic.GetById(vm.InspectionId);
			Assert.Equal(("31", "JH4KA8260MC000777"), (inspection.Tower, inspection.Vin));
			// A non-empty RO number shows the order was created on the server.
			Assert.False(string.IsNullOrEmpty(inspection.RoNumber));
		}

		[Fact]
		public async Task VehicleLookup_ReportsWhereNothingWasFound_AndFallsBackToCmosForAVin()
		{
			_Bus.Run(new GetVehicleInfoCommand(UnknownVin, VehicleInfoSearchProperty.Vin));
			_Bus.Run(new GetVehicleInfoCommand("NOPE-000", VehicleInfoSearchProperty.Plates));
			// For a VIN, a DMS miss is followed by a CMOS lookup, and both misses are reported.
			// Plates have no CMOS step, so there are three events in all.
			Assert.Collection(_Events,
				e => Assert.Equal(VehicleInfoSearchProperty.Vin, Assert.IsType<VehicleInfoNotFoundInDmsEvent>(e).SearchProperty),
				e => Assert.IsType<VehicleInfoNotFoundInCmosEvent>(e),
				e => Assert.Equal(VehicleInfoSearchProperty.Plates, Assert.IsType<VehicleInfoNotFoundInDmsEvent>(e).SearchProperty));

			_Events.Clear();
			var vin = "JH4KA8260MC000999";
			// After an order with this VIN is created on the server, the VIN lookup gives a DMS
			// miss and then a found event from CMOS. The plate lookup is found in the DMS.
			await new CreateOrderWebServiceProxy(_Server.Invocator, _Server.AppInfo).CreateOrder(new CreateOrderRequest { Vin = vin, OrderTypeKey = "SERV", FirstName = "Ana", Brand = "Acura" });
			_Bus.Run(new GetVehicleInfoCommand(vin, VehicleInfoSearchProperty.Vin));
			_Bus.Run(new GetVehicleInfoCommand("XYZ-987-B", VehicleInfoSearchProperty.Plates));
			Assert.IsType<VehicleInfoNotFoundInDmsEvent>(_Events[0]);
			var fromCmos = Assert.IsType<VehicleInfoFoundEvent>(_Events[1]);
			Assert.Equal(("Ana", "Acura"), (fromCmos.RepairOrder.ConsumerFirstName, fromCmos.VehicleInfo.Make));
			var fromDms = Assert.IsType<VehicleInfoFoundEvent>(_Events[2]);
			Assert.Equal(("Jorge", "1HGCM82633A004352"), (fromDms.RepairOrder.ConsumerFirstName, fromDms.VehicleInfo.Vin));
		}

		/// <summary>
		/// Each case puts the query in the one parameter that matches the searched property and
		/// empty strings in the other two.
		/// </summary>
		[Theory]
		[InlineData(VehicleInfoSearchProperty.Vin, "Q", "", "")]
		[InlineData(VehicleInfoSearchProperty.Plate, "", "Q", "")]
		[InlineData(VehicleInfoSearchProperty.Mobile, "", "", "Q")]
		public async Task CustomerSearch_SendsTheQueryAsTheSearchedProperty(VehicleInfoSearchProperty property, string vin, string plates, string mobile)
		{
			var spy = new SearchSpy();
			await new CustomerSearchService(spy).Search("Q", property);
			Assert.Equal((vin, plates, mobile), spy.Sent);
		}
	}
}
