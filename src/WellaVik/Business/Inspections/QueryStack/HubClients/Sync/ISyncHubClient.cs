/*
 * Adds to IHubClient three handlers, one for each sync message kind: order updates, repair shop
 * updates and user updates.
 */
using WellaVik.WcfClient.Dto.HubMessages.Sync;
using WellaVik.Infrastructure.PubSub;

namespace WellaVik.Business.Inspections.QueryStack.HubClients.Sync;

public interface ISyncHubClient : IHubClient
{
    void HandleOrderUpdatedMessage(OrderUpdatedMessage msg);
    void HandleRepairShopUpdatedMessage(RepairShopUpdatedMessage msg);
    void HandleUserUpdatedMessage(UserUpdatedPubnubMessage msg);
}
