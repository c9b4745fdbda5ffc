// Stand-in for the real-time channel (see HubProxy.cs): subscribes the app's hub clients to the
// channel's messages by message type.
using WellaVik.Business.Inspections.QueryStack.HubClients.Sync;
using WellaVik.Common.Hub;
using WellaVik.WcfClient.Dto.HubMessages.Notifications;

namespace WellaVik.Stubs.Hub;

public class HubClientManager : IHubClientManager
{
	private readonly HubProxy _Proxy;
	private readonly INotificationsHubClient _NotificationsClient;

	public HubClientManager(HubProxy proxy, INotificationsHubClient notificationsClient)
	{
		_Proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
		_NotificationsClient = notificationsClient ?? throw new ArgumentNullException(nameof(notificationsClient));
	}

	public void SubscribeAll()
	{
		_Proxy.Subscribe(Receive);
	}

	public void UnsubscribeAll()
	{
		_Proxy.Unsubscribe(Receive);
	}

	private void Receive(object message)
	{
		if (message is RealTimeNotificationPubnubMessage notification)
			_NotificationsClient.HandleNotificationMessage(notification);
	}
}
