/*
 * Command class that declares no members; only its type is defined here.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Offers
{
    public class RefreshOffersCommand : CommandBase
    {
    }
}
