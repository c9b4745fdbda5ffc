/*
 * An event with no data that marks the end of a data refresh.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events
{
    public class DataRefreshEndedEvent : EventBase
    {
    }
}
