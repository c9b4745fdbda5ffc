/*
 * Vehicle lookup reply. Its contract names are set to GetVehicleDataResult and VehicleData, so the
 * class names stay local to this code.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New", Name = "GetVehicleDataResult")]
    public class CmApiVechicleInfoResponse : MobileApiResult
    {
        /// <summary>
        /// Null when the reply has no VehicleData element.
        /// </summary>
        [DataMember]
        public CmApiVechicleInfoResponseVehicleData VehicleData { get; set; }

    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New", Name = "VehicleData")]
    public class CmApiVechicleInfoResponseVehicleData
    {
        [DataMember]
        public string Make { get; set; }

        [DataMember]
        public string Model { get; set; }

        /// <summary>
        /// Nullable year, so a reply without a year deserializes to null instead of 0.
        /// </summary>
        [DataMember]
        public int? Year { get; set; }
    }
}
