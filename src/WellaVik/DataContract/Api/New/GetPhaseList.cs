/*
 * Response listing phases, each of which has an integer ID, a name and an integer Index.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetPhaseListResult : MobileApiResult
    {
        [DataMember]
        public List<PhaseDto> PhaseList { get; set; }
    }

    /// <summary>
    /// Serialized under the contract name Phase. Id and Index are non-nullable ints, so a missing
    /// element deserializes as 0 and cannot be told apart from a real 0.
    /// </summary>
    [DataContract(Name = "Phase", Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class PhaseDto
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Index { get; set; }
    }
}
