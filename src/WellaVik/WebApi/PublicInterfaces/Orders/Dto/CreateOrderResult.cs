/*
 * Returns an order number in the same namespace used by the offer, order history and warranty
 * results.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WebApi.PublicInterfaces.Orders.Dto
{
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class CreateOrderResult : MobileApiResult
    {
        [DataMember] public string OrderNumber { get; set; }
    }
}
