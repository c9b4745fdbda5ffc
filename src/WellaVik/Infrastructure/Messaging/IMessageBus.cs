namespace WellaVik.Infrastructure.Messaging
{
	public interface IMessageBus
	{
		void Run(CommandBase command);

		void Publish(EventBase evt);

		void Subscribe<TMessage>(IHandleMessage<TMessage> handler);

		/// <summary>
		/// Subscribes the object for every IHandleMessage&lt;T&gt; it implements.
		/// </summary>
		void Subscribe(object handler);

		void Unsubscribe<TMessage>(IHandleMessage<TMessage> handler);
	}
}
