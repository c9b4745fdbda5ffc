/*
 * A hub event with no data that marks the hub being paused.
 */
namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubPausedEvent : HubEventBase
    {
    }
}
