/*
 * Marker event with no payload; only its type carries meaning.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events
{
    public class SessionStartedEvent : EventBase
    {
    }
}
