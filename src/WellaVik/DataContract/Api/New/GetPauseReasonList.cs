/*
 * Response listing pause reasons, each of which has an integer ID and a name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetPauseReasonListResult : MobileApiResult
    {
        [DataMember]
        public List<PauseReasonDto> PauseReasons { get; set; }
    }

    /// <summary>
    /// Renamed to PauseReason on the wire, so the Dto suffix stays local to this code. Id is a
    /// plain int, so a missing element arrives as 0.
    /// </summary>
    [DataContract(Name = "PauseReason", Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class PauseReasonDto
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
