/*
 * A hub event with no data that marks a connection being established.
 */
namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubConnectedEvent : HubEventBase
    {
    }    
}
