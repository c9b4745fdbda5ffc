/*
 * Response that wraps the repair order found by VIN. Its payload type comes from another CLR
 * namespace but declares this same contract namespace.
 */
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.Mobile.New;


namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetRepairOrderByVinResult : MobileApiResult
    {
        [DataMember]
        public RepairOrderByVin RepairOrder { get; set; }

    }
}
