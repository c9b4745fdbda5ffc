namespace WellaVik.Infrastructure.Messaging
{
	/// <summary>
	/// A request sent with IMessageBus.Run to the handler subscribed for its type.
	/// </summary>
	public class CommandBase
	{
	}
}
