/*
 * Event class declaring no members beyond those of EventBase.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Offers
{
    public class OffersSyncStartedEvent : EventBase
    {
    }
}
