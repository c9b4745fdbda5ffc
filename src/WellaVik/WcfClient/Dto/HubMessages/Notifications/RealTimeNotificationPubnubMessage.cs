/*
 * Message class with no members, so it carries no data.
 */
namespace WellaVik.WcfClient.Dto.HubMessages.Notifications
{
    public class RealTimeNotificationPubnubMessage
    {
    }
}
