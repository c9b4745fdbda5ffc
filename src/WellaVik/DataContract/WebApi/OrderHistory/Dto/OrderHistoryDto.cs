/*
 * Describes one past order: order number, customer name, phones and email, vehicle plates, brand,
 * model and year, a delivery date and an external order id.
 */
using System;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.WebApi.OrderHistory.Dto
{
    /// <summary>
    /// The contract name is Order, so items appear under that element name rather than the class
    /// name.
    /// </summary>
    [DataContract(Name = "Order", Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class OrderHistoryDto
    {
        [DataMember]
        public string OrderNumber { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string MainPhone { get; set; }
        [DataMember]
        public string MobilePhone { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Plates { get; set; }
        [DataMember]
        public string Brand { get; set; }
        [DataMember]
        public string Model { get; set; }
        /// <summary>
        /// Year and DeliveryDate are nullable, so missing values serialize as nil elements instead
        /// of 0 or DateTime.MinValue.
        /// </summary>
        [DataMember]
        public int? Year { get; set; }
        [DataMember]
        public DateTime? DeliveryDate { get; set; }
        [DataMember]
        public string ExternalOrderId { get; set; }
    }
}
