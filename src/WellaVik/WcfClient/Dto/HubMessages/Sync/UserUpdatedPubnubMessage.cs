/*
 * Sync hub message type with no members; it holds no data fields.
 */
namespace WellaVik.WcfClient.Dto.HubMessages.Sync
{
    public class UserUpdatedPubnubMessage
    {
    }
}
