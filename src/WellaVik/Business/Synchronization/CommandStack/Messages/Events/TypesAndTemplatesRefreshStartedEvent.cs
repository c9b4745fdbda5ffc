/*
 * An event with no data that marks the start of a refresh of types and templates.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events
{
    public class TypesAndTemplatesRefreshStartedEvent : EventBase
    {
    }
}
