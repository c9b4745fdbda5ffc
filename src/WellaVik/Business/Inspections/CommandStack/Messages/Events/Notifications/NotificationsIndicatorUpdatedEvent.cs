/*
 * Event class that declares no properties or constructors.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications
{
    public class NotificationsIndicatorUpdatedEvent : EventBase
    {
    }
}
