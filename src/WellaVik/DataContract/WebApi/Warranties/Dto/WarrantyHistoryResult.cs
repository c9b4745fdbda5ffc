/*
 * Returns warranty records as a list of WarrantyDto items, with the shared MobileApiResult fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.Warranties.Dto
{
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class WarrantyHistoryResult : MobileApiResult
    {
        [DataMember]
        public List<WarrantyDto> WarrantyList { get; set; }
    }
}
