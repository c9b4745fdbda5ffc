/*
 * A hub event that carries the exception given when the hub closed. That exception may be null.
 */
using System;

namespace WellaVik.Business.Synchronization.CommandStack.Messages.Events.Hub
{
    public class HubClosedEvent : HubEventBase
    {
        public HubClosedEvent(Exception Exception)
        {
            this.Exception = Exception;
        }

        public Exception Exception { get; }
    }
}
