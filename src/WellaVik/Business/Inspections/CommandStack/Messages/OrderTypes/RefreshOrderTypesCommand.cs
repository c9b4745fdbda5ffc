/*
 * Command class with no members, declared in the OrderTypes message namespace.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.OrderTypes
{
    public class RefreshOrderTypesCommand : CommandBase
    {
    }
}
