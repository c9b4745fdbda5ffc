/*
 * Marker event with no payload; subscribers react to its type alone.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events
{
    public class AppSleepEvent : EventBase
    {
    }
}
