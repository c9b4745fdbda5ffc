/*
 * Looks up the customer for an inspection; the nullable return allows for no customer.
 */
using WellaVik.Business.Inspections.CommandStack.Model.ValueObjects;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

public interface ICustomerQueryService
{
    Customer? GetForInspection(int inspectionId);
}
