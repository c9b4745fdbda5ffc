/*
 * Empty event published when the refresh flag turns false and after each single-inspection
 * refresh.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.SaredInspections
{
    public class SharedInspectionsRefreshedEvent : EventBase
    {
    }
}
