/*
 * Wraps the single push-notification key string that a device sends to the mobile API.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class DevicePushNotificationKeyInfo
    {
        [DataMember]
        public string DevicePushNotificationKey { get; set; }
    }
}
