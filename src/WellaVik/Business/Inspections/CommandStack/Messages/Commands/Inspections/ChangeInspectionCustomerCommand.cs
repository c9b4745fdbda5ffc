/*
 * Command binding an inspection id, stored by InspectionCommandBase, to a Customer value object.
 * The customer is stored as given, including null.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections
{
    public class ChangeInspectionCustomerCommand : InspectionCommandBase
    {
        public ChangeInspectionCustomerCommand(int inspectionId, Customer customer) : base(inspectionId)
        {
            Customer = customer;
        }

        public Customer Customer { get; }
    }
}
