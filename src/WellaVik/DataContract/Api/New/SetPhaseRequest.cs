/*
 * Request that sets a repair order's phase by integer ID. An omitted PhaseId arrives as 0.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class SetPhaseRequest
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

        [DataMember]
        public int PhaseId { get; set; }
    }
}
