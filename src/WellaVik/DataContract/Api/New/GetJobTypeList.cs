/*
 * Response listing job types, each of which has a string ID and a name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetJobTypeListResult : MobileApiResult
    {
        [DataMember]
        public List<JobType> JobTypes { get; set; }
    }

    /// <summary>
    /// No contract Name is set, so this type serializes as JobType in the shared Mobile.New
    /// namespace. Its Id is a string, unlike the integer IDs of phases and pause reasons.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class JobType
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
