/*
 * Empty event published when the shared-inspection refresh flag turns true.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events.SharedInspections
{
    public class SharedInspectionsRefreshStartedEvent : EventBase
    {
    }
}
