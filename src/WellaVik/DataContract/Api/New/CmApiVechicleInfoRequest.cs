/*
 * Vehicle lookup request by VIN. The explicit Name makes it serialize as GetVehicleDataInfo, so
 * the class name never appears on the wire.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New", Name = "GetVehicleDataInfo")]
    public class CmApiVechicleInfoRequest
    {
        [DataMember]
        public string Vin { get; set; }
    }
}
