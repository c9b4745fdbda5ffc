/*
 * An event with no data that requests a refresh of appointments.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events
{
    public class RefreshAppointmentRequestedEvent : EventBase
    {
    }
}
