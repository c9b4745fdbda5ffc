/*
 * Returns a list of offers alongside the shared MobileApiResult fields, in the same namespace as
 * OfferDto.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.Offers.Dto
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class OfferListResult : MobileApiResult
    {
        [DataMember]
        public List<OfferDto> OfferList { get; set; }
    }
}
