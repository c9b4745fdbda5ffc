// Subscribes the app's hub clients to the real-time channel's messages, by message type.
using WellaVik.Business.Inspections.QueryStack.HubClients.Sync;
using WellaVik.WcfClient.Dto.HubMessages.Notifications;

namespace WellaVik.Common.Hub;

public class HubClientManager : IHubClientManager
{
	private readonly IHubProxy _Proxy;
	private readonly INotificationsHubClient _NotificationsClient;

	public HubClientManager(IHubProxy proxy, INotificationsHubClient notificationsClient)
	{
		_Proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
		_NotificationsClient = notificationsClient ?? throw new ArgumentNullException(nameof(notificationsClient));
	}

	public void SubscribeAll()
	{
		// UnsubscribeAll passes a new delegate built from the same method on the same instance,
		// and such delegates compare equal to this one.
		_Proxy.Subscribe(Receive);
	}

	public void UnsubscribeAll()
	{
		_Proxy.Unsubscribe(Receive);
	}

	/// <summary>
	/// Only real-time notification messages reach the notifications client; messages of any other
	/// type are dropped here.
	/// </summary>
	private void Receive(object message)
	{
		if (message is RealTimeNotificationPubnubMessage notification)
			_NotificationsClient.HandleNotificationMessage(notification);
	}
}
