/*
 * Empty marker event; it carries no data beyond its type.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events
{
    public class LoggedOutEvent : EventBase
    {
    }
}
