/*
 * Event carrying a repair order number, an inspection id and an appointment id. It is filled
 * either by the three-argument constructor or through the setters.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Events.Appointments
{
    public class RepairOrderCreatedEvent : EventBase
    {
        public RepairOrderCreatedEvent()
        {
        }

        public RepairOrderCreatedEvent(string roNumber, int inspectionId, string AppointmentId)
        {
            // The parameter shadows the property of the same name, so this. is needed to assign
            // the property instead of the parameter.
            this.AppointmentId = AppointmentId;
            InspectionId = inspectionId;
            RoNumber = roNumber;
        }

        public string AppointmentId { get; set; }

        public int InspectionId { get; set; }

        public string RoNumber { get; set; }
    }
}
