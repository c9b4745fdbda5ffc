/*
 * Event class with no members of its own beyond EventBase.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Notifications
{
    public class NotificationSyncedEvent : EventBase
    {
    }
}
