/*
 * Returns a manufacturer-approved template together with two criterion lists, CurrentFilterItems
 * and SelectedFilterList. Both lists use the same ScheduleSelectionCriterion type as the request.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class ManufacturerApprovedTemplateResult : MobileApiResult
    {
        [DataMember]
        public List<ScheduleSelectionCriterion> CurrentFilterItems { get; set; }

        [DataMember]
        public List<ScheduleSelectionCriterion> SelectedFilterList { get; set; }

        [DataMember]
        public ManufacturerApprovedTemplate Template { get; set; }

        /// <summary>
        /// A string of its own, kept apart from the inherited ErrorCode and Message.
        /// </summary>
        [DataMember]
        public string ErrorDetails { get; set; }
    }

    /// <summary>
    /// Reuses InspectionFormSystem, so its content has the same system and repair type tree as
    /// InspectionFormTemplateResult.
    /// </summary>
    [DataContract]
    public class ManufacturerApprovedTemplate
    { 
        [DataMember]
        public int InspectionFormTemplateId { get; set; }

        [DataMember]
        public List<InspectionFormSystem> InspectionFormSystemList { get; set; }

    }
}
