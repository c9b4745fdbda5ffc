/*
 * Holds one job variant row from the estimates queries, with a flag for whether any of its jobs is
 * selected.
 */
using System.Runtime.Serialization;

namespace WellaVik.Business.Inspections.QueryStack.Estimates.Dto
{
    [DataContract]
    public class JobVariantDto
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool HasSelectedItems { get; set; }
    }
}
