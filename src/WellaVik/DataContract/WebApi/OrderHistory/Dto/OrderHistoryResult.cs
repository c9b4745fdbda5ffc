/*
 * Returns the orders found for a request as a list of OrderHistoryDto items, with the shared
 * MobileApiResult fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.OrderHistory.Dto
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class OrderHistoryResult : MobileApiResult
    {
        [DataMember]
        public List<OrderHistoryDto> OrderList { get; set; }
    }
}
