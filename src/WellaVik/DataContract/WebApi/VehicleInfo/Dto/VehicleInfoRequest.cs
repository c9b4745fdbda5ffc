/*
 * Sends a VIN and plates to look up customer and vehicle data; its contract name on the wire is
 * CustomerDataInfo, not the class name.
 */
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.VehicleInfo.Dto
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration",  
        Name = "CustomerDataInfo")]
    public class VehicleInfoRequest : MobileApiRequest
    {
        [DataMember]
        public string Vin { get; set; }
        [DataMember]
        public string Plates { get; set; }
    }
}
