/*
 * Command for one notification id. Unlike most commands here, the id keeps a public setter after
 * construction.
 */
using WellaVik.Infrastructure.Messaging;

namespace WellaVik.Business.Inspections.CommandStack.Messages.Commands.Notifications
{
    public class MarkNotificationAsReadCommand : CommandBase
    {
        public int NotificationId { get; set; }

        public MarkNotificationAsReadCommand(int notificationId)
        {
            NotificationId = notificationId;
        }
    }
}
