/*
 * Response shapes for an item's job catalogue: a vehicle-not-found flag and a tree of nodes, each
 * with an id, a description and child nodes of the same type, so the tree can nest to any depth.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.Estimates
{
    [DataContract]
    public class GetItemJobHierarchyResult : MobileApiResult
    {
        [DataMember]
        public bool VehicleNotFound { get; set; }

        /// <summary>
        /// Groups; their children are operations, then variants, then jobs.
        /// </summary>
        [DataMember]
        public List<JobHierarchyNode> Groups { get; set; }
    }

    [DataContract]
    public class JobHierarchyNode
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<JobHierarchyNode> Children { get; set; }
    }
}
