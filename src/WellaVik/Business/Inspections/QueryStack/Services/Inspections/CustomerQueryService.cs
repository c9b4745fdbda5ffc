/*
 * Reads the consumer record stored for an inspection and copies its name, email, phone and
 * landline into a Customer value object, or returns null when there is none.
 */
using WellaVik.Business.Logic;
using InspectionConsumerInfo = OrmTest.InspectionConsumerInfo;
using Customer = WellaVik.Business.Inspections.CommandStack.Model.ValueObjects.Customer;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

internal class CustomerQueryService : ICustomerQueryService
{
    public Customer? GetForInspection(int inspectionId)
    {
        var consumerInfo = InspectionConsumerInfoLogic.GetForInspection(inspectionId);

        // A missing record gives null rather than a Customer with empty fields, so callers must
        // handle null.
        if (consumerInfo != null)
        {
            return new Customer(consumerInfo.FirstName, consumerInfo.LastName, consumerInfo.Email, consumerInfo.Phone, consumerInfo.Landline);
        }

        return null;
    }
}
