/*
 * Command with a settable inspection id, which stays 0 after the parameterless constructor until
 * it is assigned.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class CreateOrderInDms : CommandBase
    {
        public CreateOrderInDms()
        {
        }

        public int InspectionId { get; set; }
    }
}
