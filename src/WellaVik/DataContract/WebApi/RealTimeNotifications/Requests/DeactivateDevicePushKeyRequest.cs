/*
 * Adds no fields: the request type alone, with MobileApiRequest's fields, identifies the call.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Requests
{
    [DataContract]
    public class DeactivateDevicePushKeyRequest : MobileApiRequest
    {
    }
}
