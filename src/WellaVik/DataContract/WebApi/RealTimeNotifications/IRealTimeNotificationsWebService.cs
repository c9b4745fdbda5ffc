/*
 * Real-time notification calls: page through recent notifications, mark one as read, and set or
 * deactivate the device push key.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Responses;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications {
    public interface IRealTimeNotificationsWebService {
        /// <summary>
        /// With the defaults, this fetches page 1 with a limit of 100.
        /// </summary>
        Task<GetLastRealTimeNotificationsResponse> GetLast(int page = 1, int limit = 100);
        Task<MobileApiResponse> MarkAsRead(int notificationId);
        Task<MobileApiResponse> SetDevicePushKey(string pushKey);
        Task<MobileApiResponse> DeactiveDevicePushKey();
    }
}
