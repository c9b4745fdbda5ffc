/*
 * Event published after one inspection is refreshed from the server, carrying that inspection's RO
 * number.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.ApplicationState.CommandStack.Messages.Events.SharedInspections
{
    public class InspectionRefreshedFromServerEvent : EventBase
    {
        public InspectionRefreshedFromServerEvent( string roNumber )
        {
            RoNumber = roNumber;
        }

        public string RoNumber { get; }
    }
}
