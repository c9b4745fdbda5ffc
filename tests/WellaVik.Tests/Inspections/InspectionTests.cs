/*
 * Drives the inspection workflow against the server fixture: template refresh, checklist building,
 * priority counters and filters, job selection, parts info and manufacturer templates. The
 * constructor rebuilds the database and the container registrations, then subscribes the command
 * handlers to this test's bus. Tests send commands through that bus and read results back through
 * the static logic classes and the view models. Each test builds its own inspections, types and
 * items, so no test depends on rows another test made.
 */
using OrmTest;
using WellaVik.Business.DataAccess.Repositories;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Estimates;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections.Items;
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
using WellaVik.Business.Inspections.QueryStack.Estimates;
using WellaVik.Business.Logic.Inspections.Estimates;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Data;
using WellaVik.Tests.Notifications;
using WellaVik.Tests.Server;
using WellaVik.Tests.UiController;
using WellaVik.UiController.Models.Inspection;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.WcfClient.Clients.Interfaces;
using Xunit;

namespace WellaVik.Tests.Inspections
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, which matters here because the database
	/// context and the container are static and every constructor replaces what they hold.
	/// </summary>
	[Collection("Database")]
	public class InspectionTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// xUnit builds the class again for each test, so every test starts with its own bus that
		/// holds only the handlers subscribed in the constructor.
		/// </summary>
		private readonly MessageBus _Bus = new MessageBus();

		/// <summary>
		/// What the start-up registers: the bus, the clients and repositories, and the handlers
		/// (several are internal, so they are found by name).
		/// </summary>
		public InspectionTests(ServerFixture server)
		{
			// Comes first because the settings reset and the logic calls that follow read and
			// write through the database context.
			DbContext.Initialize(new DatabaseTests.TempDirectoryProvider());
			// The edited inspection and the selected template id live in static logic state and
			// would otherwise carry over from an earlier test.
			InspectionEditLogic.EditInspection(null);
			UserSettingsLogic.Instance.SelectedInspectionFormTemplateId = 0;
			IocHelper.RegisterInstance<IMessageBus>(_Bus);
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(new ViewModelBaseTests.InlineRunner());
			CoreSetup.RegisterGoProLogic();
			IocHelper.RegisterInstance<IDialogInterop>(new Dialogs());
			// The template client and the estimate job client interfaces both resolve to the same
			// client class.
			IocHelper.Register<ITypesAndTemplatesClient, CM4LibraryMobileClient>(false);
			IocHelper.Register<IEstimateJobClient, CM4LibraryMobileClient>(false);
			IocHelper.Register<IInspectionFormTemplateRepository, InspectionFormTemplateRepository>();
			IocHelper.Register<IInspectionTypeRepository, InspectionTypeRepository>();
			IocHelper.Register<IEstimatesService, EstimatesService>();
			// Each name must match exactly one type in the assembly that holds MessageBus. Single
			// throws on a missing or duplicate name, which fails the constructor and so every test
			// in the class.
			foreach (var name in new[] { "DataRefreshCommandHandler", "InspectionItemTypeCommandsHandler", "CreateOrChangeInspectionFormTemplateCommandHandler",
				"RefreshSharedInspectionsCommandHandler", "RefreshJobGroupHierarchyCommandHandler", "SelectJobCommandHandler", "SetInspectionItemPartsInfoCommandHandler" })
			{
				// Get with a null argument has the container build the handler before it goes on
				// the bus.
				_Bus.Subscribe(IocHelper.Get(typeof(MessageBus).Assembly.GetTypes().Single(x => x.Name == name), null));
			}
		}

		[Fact]
		public void RefreshEndsTheTemplateWait_AndChoosingATypeOfASystemAddsAnItemToTheChecklist()
		{
			var events = new List<string>();
			// Both listeners write into one list, so the assertion checks the order of the two
			// events as well as that each arrived once.
			_Bus.Subscribe(new Listener<DataRefreshStartedEvent>(events));
			_Bus.Subscribe(new Listener<DataRefreshEndedEvent>(events));
			var chooser = IocHelper.Get<ChooseInspectionFormTemplateViewModel>();

			chooser.Refresh();

			Assert.Equal(new[] { "DataRefreshStartedEvent", "DataRefreshEndedEvent" }, events);
			Assert.False(chooser.IsLoading);
			// Manufacturer approved templates are left out, so only the shop's own templates are
			// compared, in the order the chooser lists them.
			Assert.Equal(new[] { "Inspección completa", "Servicio rápido" }, chooser.Items.Where(x => !x.IsManufacturerApprovedTemplate).Select(x => x.Caption));
			Assert.Equal("10041", InspectionLogic.GetByRoNumber("10041", true).Single().RoNumber);

			// The argument carries no inspection id; the checks below expect the systems of the
			// first template and that template's name in the bottom panel.
			var checklist = new InspectionViewModel(new InspectionViewModel.ConstructorArg());
			checklist.OnShow();
			Assert.Equal(new[] { "Frenos", "Motor", "Exterior" }, checklist.Systems.Where(x => x.Type == ShortInspectionSystemInfoType.Normal).Select(x => x.Caption));
			Assert.Equal("Inspección completa", checklist.BottomPanel.SelectedInspectionFormTemplateName);

			// The system id comes from the checklist row captioned with the brakes system, so only
			// the types of that system are listed.
			var types = IocHelper.Get<InspectionTypesViewModel>(new InspectionTypesViewModel.ConstructorArg { SystemType = ShortInspectionSystemInfoType.Normal, SystemId = checklist.Systems.First(x => x.Caption == "Frenos").InspectionSystemId });
			types.OnShow();
			Assert.Equal(new[] { "Pastillas de freno", "Discos de freno" }, types.Types.Select(x => x.Caption));
			// Giving a type a priority is the step that adds an item to the checklist, as the test
			// name states.
			types.SetPriority(types.Types[0], InspectionItemPriority.Red);

			// Shown again so the checklist reloads its items and the system's selected count.
			checklist.OnShow();
			Assert.Equal("Pastillas de freno", checklist.Items.Single().Caption);
			Assert.Equal(1, checklist.Systems.First(x => x.Caption == "Frenos").SelectedItemsCount);
			// The type row's item id leads to the item, and the item's type id leads to the
			// comment templates. The server ids of those templates must be exactly the two listed,
			// in that order.
			Assert.Equal(new[] { 101, 102 }, FillInBlankCommentTemplateLogic.GetByInspectionItemTypeId(InspectionItemLogic.GetById(types.Types[0].InspectionItemId.Value).InspectionTypeId).Select(x => x.ServerTemplateId.Value));
		}

		[Fact]
		public void CountersCountByPriority_AndAFilterShowsOnlyItsPriorities()
		{
			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			// Two reds, one yellow, one green and one NA give a total of five. NA adds to the
			// total but to none of the three colour counters. Each priority gets its own type, so
			// every item is a separate row.
			foreach (var priority in new[] { InspectionItemPriority.Red, InspectionItemPriority.Red, InspectionItemPriority.Yellow, InspectionItemPriority.Green, InspectionItemPriority.NA })
			{
				var type = new InspectionType { Name = "T" + priority };
				InspectionTypeLogic.Save(type);
				InspectionItemLogic.Create(inspection.Id, type.Id, priority);
			}
			var checklist = new InspectionViewModel(new InspectionViewModel.ConstructorArg { InspectionId = inspection.Id });
			checklist.OnShow();
			var counters = checklist.CountersSection;

			Assert.Equal((5, 2, 1, 1), (counters.TotalItemsCount, counters.RedItemsCount, counters.YellowItemsCount, counters.GreenItemsCount));
			Assert.Equal(5, checklist.FilteredItems.Count);
			// Two filters switched on show the union of their priorities, in creation order: the
			// two reds, then the green.
			counters.ShowRed = true;
			counters.ShowGreen = true;
			Assert.Equal(new[] { InspectionItemPriority.Red, InspectionItemPriority.Red, InspectionItemPriority.Green }, checklist.FilteredItems.Select(x => x.Priority));
			// ResetFilter brings back all five items, the same count as with no filter on.
			counters.ResetFilter();
			Assert.Equal(5, checklist.FilteredItems.Count);
		}

		[Fact]
		public void SelectingACatalogueJobMovesANotStartedItemToInProgress_Once()
		{
			// The VIN and the type name are what GetSingleGroup uses below to find the item's job
			// group.
			var item = NewItem("3N1CN7AD5JL812345", "Pastillas de freno", InspectionItemStatus.NotStarted);
			JobKeywordLogic.Replace(new[] { "freno" });
			_Bus.Run(new RefreshJobGroupHierarchyCommand(item.Id));
			var estimates = IocHelper.Get<IEstimatesService>();
			var group = estimates.GetSingleGroup("3N1CN7AD5JL812345", "Pastillas de freno", item.Id);
			var operation = estimates.GetOperations(item.Id, group.Id).Single();
			var variant = estimates.GetJobVariants(item.Id, group.Id, operation.Id).Single();
			// The hierarchy is walked from group to its single operation and single variant, and
			// then to the first job listed.
			var job = estimates.GetJobs(item.Id, group.Id, operation.Id, variant.Id).First();

			_Bus.Run(new SelectJobCommand(item.Id, job.Id, job.Description));
			// The same job is selected twice. The status still ends at InProgress, the job reads
			// as selected, and exactly one item of the inspection reports jobs.
			_Bus.Run(new SelectJobCommand(item.Id, job.Id, job.Description));

			Assert.Equal(("Frenos", InspectionItemStatus.InProgress), (group.Description, InspectionItemLogic.GetById(item.Id).Status));
			Assert.True(estimates.GetJobs(item.Id, group.Id, operation.Id, variant.Id).Single(x => x.Id == job.Id).IsSelected);
			Assert.Single(InspectionItemLogic.GetShortInspectionItemInfoList(item.InspectionId), x => x.HasJobs);
			// Unselecting deletes the item and job link, so the lookup afterwards returns null
			// rather than an unselected row.
			_Bus.Run(new UnselectJobCommand(item.Id, job.Id));
			Assert.Null(InspectionItemJobLogic.GetByInspectionItemAndJobId(item.Id, job.Id));
		}

		[Fact]
		public void PartsInfoMovesAFailedItemToPartiallyCompleted_AndLeavesOtherStatuses()
		{
			var failed = NewItem(null, "Filtro", InspectionItemStatus.Fail);
			var pending = NewItem(null, "Aceite", InspectionItemStatus.Pending);

			// Both items get the same parts info with a quantity of 2. Only the failed item
			// changes status, but the quantity is stored for the pending one too.
			foreach (var item in new[] { failed, pending })
				_Bus.Run(new SetInspectionItemPartsInfoCommand(item.Id, new PartsInfo(new Money(12.5m), 2)));

			Assert.Equal(InspectionItemStatus.PartialyCompleted, InspectionItemLogic.GetById(failed.Id).Status);
			Assert.Equal(InspectionItemStatus.Pending, InspectionItemLogic.GetById(pending.Id).Status);
			Assert.Equal(2, WellaVik.Business.Logic.InspectionItemPartsInfoLoigc.GetQuantity(pending.Id));
		}

		[Fact]
		public void ManufacturerTemplateFromTheServerIsStoredAndLinked()
		{
			var inspection = InspectionEditLogic.GetOrCreateCurrentlyEdited();
			inspection.Vin = "3N1CN7AD5JL812345";
			InspectionLogic.Save(inspection);

			// The request carries only the VIN; the fixture's server answers with a template.
			var result = ManufacturerApprovedTemplateLogic.GetManufacturerApprovedTemplateFromServer(inspection, new RepairLibrary.DataContract.API.Mobile.New.ManufacturerApprovedTemplateInfo { VIN = inspection.Vin });

			var details = ManufacturerApprovedTemplateLogic.GetById(InspectionLogic.GetById(inspection.Id).ManufacturerApprovedTemplateId.Value);
			// The server id appears both in the returned template and as ServerTemplateId of the
			// stored form template that the inspection's link points to.
			Assert.Equal(401, result.Template.InspectionFormTemplateId);
			Assert.Equal(401, InspectionFormTemplateLogic.GetById(details.InspectionFormTemplateId.Value).ServerTemplateId);
			// The linked template's systems are set up for the inspection, and exactly one of them
			// is of the normal type.
			Assert.Equal("Frenos", InspectionSystemLogic.GetForInspection(inspection.Id).Single(x => x.Type == ShortInspectionSystemInfoType.Normal).Name);
		}

		/// <summary>
		/// Gives each item its own inspection and type, so a test can choose the VIN and the status
		/// freely while the priority is always Red. Each object is saved before the next one uses
		/// its Id.
		/// </summary>
		private static InspectionItem NewItem(string vin, string typeName, InspectionItemStatus status)
		{
			var inspection = new OrmTest.Inspection { Vin = vin };
			InspectionLogic.Save(inspection);
			var type = new InspectionType { Name = typeName };
			InspectionTypeLogic.Save(type);
			var item = new InspectionItem { InspectionId = inspection.Id, InspectionTypeId = type.Id, Status = status, Priority = InspectionItemPriority.Red };
			InspectionItemLogic.Save(item);
			return item;
		}

		/// <summary>
		/// Shows nothing and never calls onFinish, so a flow that waits for a dialog answer goes no
		/// further.
		/// </summary>
		private class Dialogs : IDialogInterop
		{
			public void ShowDialog(WellaVik.UiController.Interfaces.IView view, string title, string message, Action<DialogEventArgs> onFinish, string yesText = null, string noText = null, string cancelText = null)
			{
			}
		}

		/// <summary>
		/// Records only the name of the message type, so tests can compare which events arrived and
		/// in what order.
		/// </summary>
		private class Listener<T> : IHandleMessage<T>
		{
			private readonly List<string> _Events;

			public Listener(List<string> events) => _Events = events;

			public void Handle(T message) => _Events.Add(typeof(T).Name);
		}
	}
}
