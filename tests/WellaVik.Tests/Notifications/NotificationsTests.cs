/*
 * Tests how notification view models are built and how the unread indicator behaves, using the
 * fixture's server. CoreSetup gives each test a fresh database and a shared bus whose notification
 * handlers are subscribed once per server. The indicator test sends a hub message, waits for the
 * indicator event, then checks the counts and the effect of marking notifications as seen.
 */
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications;
using WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications;
using WellaVik.Business.Inspections.QueryStack.HubClients.Sync;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Common.Hub;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Stubs.Hub;
using WellaVik.Tests.Server;
using WellaVik.UiController.ViewModels.Notifications.Items;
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

		/// <summary>
		/// Interlocked is used because a hub delivery can raise the event off the test thread while
		/// the test polls Count.
		/// </summary>
		private class Recorder<T> : IHandleMessage<T>
		{
			public int Count;
			public void Handle(T msg) => Interlocked.Increment(ref Count);
		}

		[Fact]
		public void DayHeaders_StandBeforeTheFirstNotificationOfEachDay()
		{
			var factory = IocHelper.Get<INotificationViewModelFactory>();
			var day = new DateTime(2026, 3, 2);
			// Three notifications: two on one day and one a minute before that day starts, with
			// ids 0, 1 and 2.
			var list = new[] { day.AddHours(10), day.AddHours(8), day.AddMinutes(-1) }
				.Select((x, i) => new NotificationDto { Id = i, Title = "n" + i, SentAt = x, Type = RealTimeNotificationType.Appointment }).ToList();

			// Without a current time there are five rows, a header for each day followed by that
			// day's notifications. When the current time falls on the same day, that day's
			// notifications get no header, leaving four rows: item, item, header, item.
			Assert.Equal(new[] { day, day, day, day.AddDays(-1), day.AddDays(-1) }, factory.CreateItemsCollection(list).Select(x => x.Date.Date));
			Assert.Equal(new[] { false, false, true, false }, factory.CreateItemsCollection(list, day.AddHours(23)).Select(x => x is DayHeaderViewModel));
			// The factory is registered with false, and each Get is expected to return a new
			// instance.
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
			// Delivery is refused until the hub has been started, then accepted. The indicator
			// event arrives asynchronously, so the test waits for it.
			Assert.False(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			hub.StartIfNeeded();
			Assert.True(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			await CoreSetup.Until(() => indicator.Count == 1);
			manager.UnsubscribeAll();

			// The old notification is stored as read, so unread notifications can only come from
			// the sync.
			Assert.True(service.CheckUnreadNotifications());
			var serverUnread = IocHelper.Get<IRealTimeNotificationsWebService>().GetLast().Result.Notifications.Count(x => !x.IsRead);
			// The unread count must equal the number of unread notifications on the server.
			Assert.Equal((4, serverUnread), (service.GetNotificationCount(), service.GetUnreadNotificationCount()));

			_Bus.Run(new MarkNotificationAsSeenCommand());
			_Bus.Run(new MarkNotificationAsSeenCommand());
			_Bus.Unsubscribe(indicator);
			// Two seen commands raise only one more indicator event, two in all. Afterwards
			// nothing counts as unseen, yet the unread count is unchanged, so seen and read are
			// tracked apart.
			Assert.Equal(2, indicator.Count);
			Assert.False(service.CheckUnreadNotifications());
			Assert.Equal(serverUnread, service.GetUnreadNotificationCount());
		}
	}
}
