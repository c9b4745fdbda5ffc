/*
 * Command class that declares no properties or constructors of its own.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications
{
    public class MarkNotificationAsSeenCommand : CommandBase
    {
    }
}
