/*
 * Applies a command's customer details to the consumer info stored for one inspection, creating,
 * updating or deleting that record as needed. The handler reads the current record through
 * InspectionConsumerInfoLogic, chooses a branch from whether a record exists and whether the
 * command carries a customer, and writes the result back through the same logic class.
 */
namespace WellaVik.Business.Inspections.CommandStack.Handlers.Inspections
{
    using WellaVik.Business.Inspections.CommandStack.Messages.Commands.Inspections;
    using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;
    using WellaVik.Business.Logic;
    using WellaVik.Infrastructure.Messaging;

    using OrmTest;

    internal class ChangeInspectionCustomerCommandHandler : IHandleMessage<ChangeInspectionCustomerCommand>
    {
        #region Public Methods and Operators

        public void Handle(ChangeInspectionCustomerCommand cmd)
        {
            var customer = InspectionConsumerInfoLogic.GetForInspection(cmd.InspectionId);

            // A null result and a record with Id 0 both count as no stored record, so an unsaved
            // record is handled like a missing one.
            if (customer == null || customer.Id == 0)
            {
                // With no stored record and no customer in the command, storage is left untouched.
                if (cmd.Customer != null)
                {
                    // The command's Mobile value is stored as Phone, while Landline keeps its own
                    // field.
                    customer = new InspectionConsumerInfo
                                   {
                                       InspectionId = cmd.InspectionId, 
                                       FirstName = cmd.Customer.FirstName, 
                                       LastName = cmd.Customer.LastName, 
                                       Email = cmd.Customer.Email, 
                                       Phone = cmd.Customer.Mobile, 
                                       Landline = cmd.Customer.Landline
                                   };

                    InspectionConsumerInfoLogic.Save(customer);
                }
            }
            else if (cmd.Customer != null)
            {
                customer.FirstName = cmd.Customer.FirstName;
                customer.LastName = cmd.Customer.LastName;
                customer.Email = cmd.Customer.Email;
                customer.Phone = cmd.Customer.Mobile;
                customer.Landline = cmd.Customer.Landline;

                InspectionConsumerInfoLogic.Save(customer);
            }
            else
            {
                // An existing record combined with a null customer in the command means the
                // customer is removed from the inspection.
                InspectionConsumerInfoLogic.Delete(customer);
            }
        }

        #endregion
    }
}
