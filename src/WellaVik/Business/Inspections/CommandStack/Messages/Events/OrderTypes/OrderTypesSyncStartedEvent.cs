/*
 * Event class that declares no properties or constructors.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.OrderTypes
{
    public class OrderTypesSyncStartedEvent : EventBase
    {
    }
}
