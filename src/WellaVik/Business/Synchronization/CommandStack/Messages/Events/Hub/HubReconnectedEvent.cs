/*
 * A hub event with no data that marks a successful reconnection.
 */
namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubReconnectedEvent : HubEventBase
    {
    }
}
