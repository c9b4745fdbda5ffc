/*
 * Declares paired calls to subscribe and unsubscribe everything the implementer manages.
 */
namespace WellaVik.Common.Hub
{
    public interface IHubClientManager
    {
        void SubscribeAll();

        void UnsubscribeAll();
    }
}
