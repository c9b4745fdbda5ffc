/*
 * Describes one offer with an id, a title, a description and an optional price.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.WebApi.Offers.Dto
{
    /// <summary>
    /// Name sets the contract name to Offer, so the class can be renamed without changing the
    /// element name the service uses.
    /// </summary>
    [DataContract(Name = "Offer", Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class OfferDto
    {
        [DataMember]
        public string OfferId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public decimal? Price { get; set; }
        [DataMember]
        public string Title { get; set; }
    }
}
