/*
 * Adds to IHubClient one handler for RealTimeNotificationPubnubMessage messages.
 */
using WellaVik.WcfClient.Dto.HubMessages.Notifications;
using WellaVik.Infrastructure.PubSub;

namespace WellaVik.Business.Inspections.QueryStack.HubClients.Sync;

public interface INotificationsHubClient : IHubClient
{
    void HandleNotificationMessage(RealTimeNotificationPubnubMessage msg);
}
