/*
 * The common base for the hub connection events, which lets them be handled as one type.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubEventBase : EventBase
    {
    }
}
