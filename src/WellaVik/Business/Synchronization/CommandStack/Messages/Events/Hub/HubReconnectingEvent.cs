/*
 * A hub event with no data that marks a reconnection attempt underway.
 */
namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubReconnectingEvent : HubEventBase
    {
    }
}
