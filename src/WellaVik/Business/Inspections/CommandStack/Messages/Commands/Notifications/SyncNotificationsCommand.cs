/*
 * Command class with no members beyond what it inherits from CommandBase.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications
{
    public class SyncNotificationsCommand : CommandBase
    {
    }
}
