/*
 * Command carrying an appointment's id, number and reason list. Its parameterless constructor sets
 * nothing, so every property stays null until it is assigned.
 */
using System.Collections.Generic;
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Appointments
{
    public class CreateOrderFromAppointmentCommand : CommandBase
    {
        public CreateOrderFromAppointmentCommand()
        {
        }

        public string AppointmentId { get; set; }
        public string AppointmentNumber { get; set; }
        public IList<string> AppointmentReasons { get; set; }
    }
}
