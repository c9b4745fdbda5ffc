// Stand-in for the real-time channel, an outside service (PubNub, as the app's message names say): an in-process
// channel that connects at once and hands every message delivered on it to its subscribers while
// connected. Deliver plays the part of the service sending a message.
using WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub;
using WellaVik.Common.Hub;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Stubs.Hub;

public class HubProxy : IHubProxy
{
	private readonly IMessageBus _Bus;
	private readonly List<Action<object>> _Receivers = new();

	public HubProxy(IMessageBus bus)
	{
		_Bus = bus ?? throw new ArgumentNullException(nameof(bus));
	}

	public HubStatus Status { get; private set; } = HubStatus.Disconnected;

	public void StartIfNeeded()
	{
		if (Status == HubStatus.Connected)
			return;
		var wasPaused = Status == HubStatus.Pause;
		Status = HubStatus.Connected;
		_Bus.Publish(wasPaused ? new HubReconnectedEvent() : new HubConnectedEvent());
	}

	public void Pause()
	{
		if (Status != HubStatus.Connected)
			return;
		Status = HubStatus.Pause;
		_Bus.Publish(new HubPausedEvent());
	}

	public void Stop()
	{
		if (Status == HubStatus.Disconnected)
			return;
		Status = HubStatus.Disconnected;
		_Bus.Publish(new HubClosedEvent(null));
	}

	public void Subscribe(Action<object> receiver)
	{
		lock (_Receivers)
			_Receivers.Add(receiver);
	}

	public void Unsubscribe(Action<object> receiver)
	{
		lock (_Receivers)
			_Receivers.Remove(receiver);
	}

	/// <summary>False when the channel is not connected: the message is lost, as on the real channel.</summary>
	public bool Deliver(object message)
	{
		if (Status != HubStatus.Connected)
			return false;
		Action<object>[] receivers;
		lock (_Receivers)
			receivers = _Receivers.ToArray();
		foreach (var receiver in receivers)
			receiver(message);
		return true;
	}
}
