/*
 * Holds one job operation row from the estimates queries, with a flag for whether any job beneath
 * it is selected.
 */
using System.Runtime.Serialization;

namespace WellaVik.Business.Inspections.QueryStack.Estimates.Dto
{
    [DataContract]
    public class OperationDto
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool HasSelectedItems { get; set; }
    }
}
