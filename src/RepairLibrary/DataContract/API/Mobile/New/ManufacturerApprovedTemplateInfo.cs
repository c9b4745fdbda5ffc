/*
 * Requests a manufacturer-approved template for a vehicle identified by VIN and KBA, sending along
 * the filter criteria already selected.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class ManufacturerApprovedTemplateInfo
    {
        [DataMember]
        public string VIN { get; set; }

        [DataMember]
        public string KBA { get; set; }

        [DataMember]
        public List<ScheduleSelectionCriterion> SelectedFilterList { get; set;}
    }
}
