/*
 * Names one notification by its id; if the element is missing, the id deserializes as 0.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Requests
{
    [DataContract]
    public class MarkNotificationAsReadRequest : MobileApiRequest
    {
        [DataMember]
        public int NotificationId { get; set; }
    }
}
