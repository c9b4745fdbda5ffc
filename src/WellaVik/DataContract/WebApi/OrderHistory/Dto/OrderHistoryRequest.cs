/*
 * Asks for order history by VIN, on top of the shared MobileApiRequest fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.OrderHistory.Dto
{
    [DataContract]
    public class OrderHistoryRequest : MobileApiRequest
    {
        [DataMember]
        public string Vin { get; set; }
    }
}
