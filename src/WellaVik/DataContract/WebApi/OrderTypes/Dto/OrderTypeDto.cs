/*
 * Defines the order-type list the service returns: each type is a key with a description, and the
 * result wraps a list of them with the MobileApiResult fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.OrderTypes.Dto
{
    /// <summary>
    /// The contract name is OrderType, so list items serialize under that name rather than the
    /// class name.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration",
          Name = "OrderType")]
    public class OrderTypeDto
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public string Description { get; set; }
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class OrderTypeListResult : MobileApiResult
    {
        [DataMember]
        public List<OrderTypeDto> OrderTypeList { get; set; }
    }
}
