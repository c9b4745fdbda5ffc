namespace WellaVik.Infrastructure.Messaging
{
	/// <summary>
	/// A notice published with IMessageBus.Publish to every subscriber of its type or of a base type.
	/// </summary>
	public class EventBase
	{
	}
}
