/*
 * Handler for one message type T; MessageBus calls Handle for each dispatched message that is a T.
 */
namespace WellaVik.Infrastructure.Messaging
{
	public interface IHandleMessage<T>
	{
		void Handle(T message);
	}
}
