/*
 * An event with no data that marks a completed refresh of types and templates.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events
{
    public class TypesAndTemplatesRefreshedEvent : EventBase
    {
    }
}
