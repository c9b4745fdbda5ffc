/*
 * Event class with no data; only its type is defined here.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Offers
{
    public class OffersSyncFinishedEvent : EventBase
    {
    }
}
