/*
 * Filter criterion with an id, a name and a description, used in both the manufacturer-approved
 * template request and its result.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Pinned to the VehicleData namespace rather than this CLR namespace, so XML peers must use
    /// that namespace.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.VehicleData")]
    public class ScheduleSelectionCriterion
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
