/*
 * Keeps a locked list of subscriptions, each holding a message type, a handler and an invoker. Run
 * and Publish both go through Dispatch, which copies the matching entries under the lock and then
 * calls them outside it, in the order they were subscribed. The object form of Subscribe finds
 * each closed IHandleMessage<T> interface by reflection and calls the generic form for it, so one
 * handler can be listed under several types.
 */
using System.Reflection;

namespace WellaVik.Infrastructure.Messaging
{
	/// <summary>
	/// In-process bus: a message goes, on the sender's thread, to every handler subscribed for its
	/// type or for one of its base types (a HubEventBase subscriber gets every hub event).
	/// </summary>
	public class MessageBus : IMessageBus
	{
		private readonly List<Subscription> _subscriptions = new List<Subscription>();

		public void Run(CommandBase command)
		{
			Dispatch(command);
		}

		public void Publish(EventBase evt)
		{
			Dispatch(evt);
		}

		public void Subscribe<TMessage>(IHandleMessage<TMessage> handler)
		{
			if (handler == null) throw new ArgumentNullException(nameof(handler));
			lock (_subscriptions)
			{
				// The same handler under the same type is listed only once, so a repeat subscribe
				// (e.g. on each OnShow) does not double its calls.
				if (!_subscriptions.Any(x => x.MessageType == typeof(TMessage) && ReferenceEquals(x.Handler, handler)))
				{
					// The cast to TMessage holds, because Dispatch only passes messages that are
					// instances of MessageType.
					_subscriptions.Add(new Subscription(typeof(TMessage), handler, m => handler.Handle((TMessage)m)));
				}
			}
		}

		public void Subscribe(object handler)
		{
			if (handler == null) throw new ArgumentNullException(nameof(handler));
			// Finding the method by name works because Subscribe<TMessage> is the only generic
			// public method named Subscribe.
			var subscribe = typeof(MessageBus).GetMethods().First(x => x.Name == nameof(Subscribe) && x.IsGenericMethod);
			foreach (var iface in handler.GetType().GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IHandleMessage<>)))
			{
				subscribe.MakeGenericMethod(iface.GetGenericArguments()).Invoke(this, new[] { handler });
			}
		}

		public void Unsubscribe<TMessage>(IHandleMessage<TMessage> handler)
		{
			lock (_subscriptions)
			{
				// Removes only the entry for this one type; a handler subscribed under several
				// types has to be removed once per type.
				_subscriptions.RemoveAll(x => x.MessageType == typeof(TMessage) && ReferenceEquals(x.Handler, handler));
			}
		}

		private void Dispatch(object message)
		{
			if (message == null) throw new ArgumentNullException(nameof(message));
			Subscription[] targets;
			lock (_subscriptions)
			{
				// IsInstanceOfType also matches base types, so an EventBase subscription receives
				// every event. Copying to an array lets handlers subscribe or unsubscribe during
				// dispatch without touching the loop.
				targets = _subscriptions.Where(x => x.MessageType.IsInstanceOfType(message)).ToArray();
			}
			foreach (var target in targets)
			{
				// A handler that throws ends the loop, and the handlers after it do not get the
				// message.
				target.Invoke(message);
			}
		}

		private class Subscription
		{
			public Subscription(Type messageType, object handler, Action<object> invoke)
			{
				MessageType = messageType;
				Handler = handler;
				Invoke = invoke;
			}

			public Type MessageType { get; }
			public object Handler { get; }
			public Action<object> Invoke { get; }
		}
	}
}
