/*
 * Holds one job row from the estimates queries, with a flag for whether the inspection item has
 * selected this job.
 */
using System.Runtime.Serialization;

namespace WellaVik.Business.Inspections.QueryStack.Estimates.Dto
{
    [DataContract]
    public class JobDto
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }
    }
}
