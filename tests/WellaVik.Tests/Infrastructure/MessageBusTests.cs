/*
 * Exercises MessageBus delivery with handlers that record what they receive. Run gives a command
 * only to handlers of its own type. Publish reaches each subscriber of the event's type or a base
 * type and skips one that was unsubscribed. Subscribing the same handler twice still delivers
 * once.
 */
using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Offers;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events;
using WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub;
using WellaVik.Infrastructure.Messaging;
using Xunit;

namespace WellaVik.Tests.Infrastructure
{
	public class MessageBusTests
	{
		/// <summary>
		/// Records each message it is handed, in arrival order.
		/// </summary>
		private class Recorder<T> : IHandleMessage<T>
		{
			public readonly List<T> Received = new List<T>();

			public void Handle(T message) => Received.Add(message);
		}

		/// <summary>
		/// Implements two handler interfaces explicitly, one of them for a base event type, and
		/// keeps both kinds in one list so their arrival order can be checked.
		/// </summary>
		private class HubAndRefreshListener : IHandleMessage<HubEventBase>, IHandleMessage<DataRefreshEndedEvent>
		{
			public readonly List<object> Received = new List<object>();

			void IHandleMessage<HubEventBase>.Handle(HubEventBase message) => Received.Add(message);

			void IHandleMessage<DataRefreshEndedEvent>.Handle(DataRefreshEndedEvent message) => Received.Add(message);
		}

		[Fact]
		public void Run_HandsTheCommandToTheHandlerOfItsTypeOnly()
		{
			IMessageBus bus = new MessageBus();
			var sync = new Recorder<SyncCmosVersionCommand>();
			var offers = new Recorder<RefreshOffersCommand>();
			bus.Subscribe(sync);
			bus.Subscribe(offers);

			var command = new SyncCmosVersionCommand();
			bus.Run(command);

			Assert.Same(command, Assert.Single(sync.Received));
			Assert.Empty(offers.Received);
		}

		[Fact]
		public void Publish_ReachesEverySubscriberAndBaseTypeSubscribers_ButNotUnsubscribedOnes()
		{
			IMessageBus bus = new MessageBus();
			var connected = new Recorder<HubConnectedEvent>();
			var gone = new Recorder<HubConnectedEvent>();
			var listener = new HubAndRefreshListener();
			bus.Subscribe(connected);
			bus.Subscribe(gone);
			// Subscribed as a plain object, the listener still receives both message kinds it
			// handles, as the assertions show.
			bus.Subscribe((object)listener);
			bus.Unsubscribe(gone);

			var evt = new HubConnectedEvent();
			bus.Publish(evt);
			bus.Publish(new DataRefreshEndedEvent());
			// HubClosedEvent reaches the listener only through its HubEventBase handler; the
			// HubConnectedEvent recorders do not get it.
			bus.Publish(new HubClosedEvent(null));

			Assert.Same(evt, Assert.Single(connected.Received));
			Assert.Empty(gone.Received);
			// The listener's list keeps publish order: the connected event, the refresh end, then
			// the closed event.
			Assert.Collection(listener.Received,
				x => Assert.Same(evt, x),
				x => Assert.IsType<DataRefreshEndedEvent>(x),
				x => Assert.IsType<HubClosedEvent>(x));
		}

		[Fact]
		public void Subscribe_TwiceStillDeliversOnce()
		{
			IMessageBus bus = new MessageBus();
			var sync = new Recorder<SyncCmosVersionCommand>();
			bus.Subscribe(sync);
			// Subscribing the same instance a second time adds no second delivery.
			bus.Subscribe(sync);

			bus.Run(new SyncCmosVersionCommand());

			Assert.Single(sync.Received);
		}
	}
}
