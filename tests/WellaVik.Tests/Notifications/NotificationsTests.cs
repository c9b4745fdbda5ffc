using OrmTest;
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
using WellaVik.Business.Inspections.QueryStack.HubClients.Sync;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Business.Logic.Offers;
using WellaVik.Common.Hub;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Stubs.Hub;
using WellaVik.Tests.Server;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Notifications;
using WellaVik.UiController.ViewModels.Notifications.Items;
using WellaVik.UiController.ViewModels.Offers;
using WellaVik.WcfClient.Dto.HubMessages.Notifications;
using Xunit;

namespace WellaVik.Tests.Notifications
{
	[Collection("Database")]
	public class NotificationsTests : IClassFixture<ServerFixture>
	{
		private readonly MessageBus _Bus;

		public NotificationsTests(ServerFixture server)
		{
			_Bus = CoreSetup.Start(server);
		}

		private class Recorder<T> : IHandleMessage<T>
		{
			public int Count;
			public void Handle(T msg) => Interlocked.Increment(ref Count);
		}

		private class ShownViews : IApp
		{
			public readonly List<(Type, object)> Shown = new List<(Type, object)>();
			public void ShowView<T>(IView view, object args, bool animate = true) where T : class => Shown.Add((typeof(T), args));
			public void ShowView(Type type, IView view, object args, bool animate = true) => Shown.Add((type, args));
			public void GoToStore() { }
			public void KillApp(KillAppReason reason) { }
		}

		[Fact]
		public async Task ListShowsServerNotificationsByDay_AndReadingOneMarksItReadOnTheServer()
		{
			var app = new ShownViews();
			IocHelper.RegisterInstance<IApp>(app);
			var model = IocHelper.Get<NotificationsViewModel>();
			model.OnShow();
			await model.Load();
			await CoreSetup.Until(() => model.Items.Count == 5);
			model.OnHide();

			Assert.Equal(new[] { "Cita nueva", "Cita confirmada", "Orden lista" }, model.Items.OfType<NotificationItemViewModelBase>().Select(x => x.Caption));
			Assert.Equal(new[] { true, false, false, true, false }, model.Items.Select(x => x is DayHeaderViewModel));
			((NotificationItemViewModelBase)model.Items[4]).ReadCommand.Execute(null);
			await CoreSetup.Until(() => app.Shown.Count == 1);
			Assert.Equal("10041", ((HistoryInspectionViewModel.ConstructorArg)app.Shown[0].Item2).InspectionRoNumber);

			var unread = (NotificationItemViewModelBase)model.Items[2];
			unread.ReadCommand.Execute(null);
			var webService = IocHelper.Get<IRealTimeNotificationsWebService>();
			await CoreSetup.Until(() => webService.GetLast().Result.Notifications.Single(x => x.Id == 1).IsRead);
			Assert.True(unread.IsRead);
		}

		[Fact]
		public void DayHeaders_StandBeforeTheFirstNotificationOfEachDay()
		{
			var factory = IocHelper.Get<INotificationViewModelFactory>();
			var day = new DateTime(2026, 3, 2);
			var list = new[] { day.AddHours(10), day.AddHours(8), day.AddMinutes(-1) }
				.Select((x, i) => new NotificationDto { Id = i, Title = "n" + i, SentAt = x, Type = RealTimeNotificationType.Appointment }).ToList();

			Assert.Equal(new[] { day, day, day, day.AddDays(-1), day.AddDays(-1) }, factory.CreateItemsCollection(list).Select(x => x.Date.Date));
			Assert.Equal(new[] { false, false, true, false }, factory.CreateItemsCollection(list, day.AddHours(23)).Select(x => x is DayHeaderViewModel));
			Assert.NotSame(factory, IocHelper.Get<INotificationViewModelFactory>());
		}

		[Fact]
		public async Task Indicator_ShowsUnreadNotificationsUntilTheListHasShownThem()
		{
			var service = IocHelper.Get<INotificationsService>();
			var indicator = new Recorder<NotificationsIndicatorUpdatedEvent>();
			_Bus.Subscribe(indicator);
			var repository = new SqliteRepository<Notification>();
			repository.Save(new Notification { ServerId = 7, Title = "old", IsRead = true });
			Assert.False(service.CheckUnreadNotifications());

			var hub = new HubProxy(_Bus);
			var manager = new HubClientManager(hub, IocHelper.Get<NotificationsHubClient>());
			manager.SubscribeAll();
			Assert.False(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			hub.StartIfNeeded();
			Assert.True(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			await CoreSetup.Until(() => indicator.Count == 1);
			manager.UnsubscribeAll();

			Assert.True(service.CheckUnreadNotifications());
			var serverUnread = IocHelper.Get<IRealTimeNotificationsWebService>().GetLast().Result.Notifications.Count(x => !x.IsRead);
			Assert.Equal((4, serverUnread), (service.GetNotificationCount(), service.GetUnreadNotificationCount()));

			_Bus.Run(new MarkNotificationAsSeenCommand());
			_Bus.Run(new MarkNotificationAsSeenCommand());
			_Bus.Unsubscribe(indicator);
			Assert.Equal(2, indicator.Count);
			Assert.False(service.CheckUnreadNotifications());
			Assert.Equal(serverUnread, service.GetUnreadNotificationCount());
		}

		[Fact]
		public async Task OffersListTheServersOffers_AndLoadingEndsWhenTheSyncFinishes()
		{
			var model = IocHelper.Get<OffersViewModel>();
			model.OnShow();
			await CoreSetup.Until(() => !model.IsLoading);
			model.OnHide();

			Assert.Equal(new[] { "Afinación mayor", "Alineación y balanceo" }, model.Items.Select(x => x.Name));
			Assert.False(OffersLogic.IsRefreshing);
		}
	}
}
