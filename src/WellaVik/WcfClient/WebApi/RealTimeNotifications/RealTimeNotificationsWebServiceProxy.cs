/*
 * Proxy for the notification endpoints. Its four calls each post a small body to a route built by
 * prefixing Route, and every body includes the app's MobileAppType. Reading is paged, while the
 * marking and push-key calls return the generic MobileApiResponse. Each call returns its task
 * without awaiting it.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.RealTimeNotifications;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Requests;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Responses;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.RealTimeNotifications
{
    /// <summary>
    /// Reads the shop's notifications and registers the device's push key.
    /// </summary>
    public class RealTimeNotificationsWebServiceProxy : ApiWebProxyBase, IRealTimeNotificationsWebService
    {
        /// <summary>
        /// The trailing slash lets each call append a bare segment, giving routes such as
        /// notifications/last.
        /// </summary>
        private const string Route = "notifications/";

        public RealTimeNotificationsWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        /// <summary>
        /// The defaults ask for the first page of up to 100. Both values are sent unchecked, so
        /// zero or negative numbers reach the server as they are.
        /// </summary>
        public Task<GetLastRealTimeNotificationsResponse> GetLast(int page = 1, int limit = 100)
        {
            return PostImplement<GetLastRealTimeNotificationsResponse>(Route + "last", new
            {
                Page = page,
                Limit = limit,
                _appInfo.MobileAppType
            });
        }

        public Task<MobileApiResponse> MarkAsRead(int notificationId)
        {
            return PostImplement<MobileApiResponse>(Route + "mark-as-read", new MarkNotificationAsReadRequest
            {
                NotificationId = notificationId,
                MobileAppType = _appInfo.MobileAppType
            });
        }

        public Task<MobileApiResponse> SetDevicePushKey(string pushKey)
        {
            return PostImplement<MobileApiResponse>(Route + "set-device-push-key", new SetDevicePushKeyRequest
            {
                DevicePushKey = pushKey,
                MobileAppType = _appInfo.MobileAppType
            });
        }

        /// <summary>
        /// Sends no key: the body holds only MobileAppType.
        /// </summary>
        public Task<MobileApiResponse> DeactiveDevicePushKey()
        {
            return PostImplement<MobileApiResponse>(Route + "deactivate-device-push-key", new DeactivateDevicePushKeyRequest
            {
                MobileAppType = _appInfo.MobileAppType
            });
        }
    }
}
