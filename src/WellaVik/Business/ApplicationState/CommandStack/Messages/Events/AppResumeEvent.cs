/*
 * Marker event with no payload; only its type means anything to subscribers.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events
{
    public class AppResumeEvent : EventBase
    {
    }
}
