/*
 * Sends the device's push key as a string, on top of the shared MobileApiRequest fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Requests
{
    [DataContract]
    public class SetDevicePushKeyRequest : MobileApiRequest
    {
        [DataMember]
        public string DevicePushKey { get; set; }
    }
}
