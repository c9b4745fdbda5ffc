/*
 * Event class with no members of its own beyond EventBase.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.OrderTypes
{
    public class OrderTypesSyncFinishedEvent : EventBase
    {
    }
}
