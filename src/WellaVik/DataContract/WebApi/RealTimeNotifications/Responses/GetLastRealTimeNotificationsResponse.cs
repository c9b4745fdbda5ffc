/*
 * Returns a list of notifications plus a separate Total count, so Total need not equal the list's
 * length.
 */
using System.Collections.Generic;
using WellaVik.DataContract.Api.New;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Responses
{
    public class GetLastRealTimeNotificationsResponse : MobileApiResponse
    {
        public List<RealTimeNotificationDto> Notifications { get; set; }
        public int Total { get; set; }
    }
}
