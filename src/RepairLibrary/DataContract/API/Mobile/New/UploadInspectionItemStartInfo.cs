/*
 * Request data to start an inspection item upload, identified by a Guid RepairKey and a repair
 * order number, with a priority, item name, optional system, app version and job IDs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionItemStartInfo
    {
        [DataMember]
        public Guid RepairKey { get; set; }
        [DataMember]
        public string RepairOrderNumber { get; set; }
        [DataMember]
        public int? RepairTypeId { get; set; }
        [DataMember]
        public PriorityLevel PriorityLevel { get; set; }
        [DataMember]
        public string InspectionItemName { get; set; }
        /// <summary>
        /// Nullable, so null means no additional system; Audio is the only other choice.
        /// </summary>
        [DataMember]
        public AdditionalSystem? AdditionalSystem { get; set; }
        [DataMember]
        public string MobileApplicationVersion { get; set; }
        [DataMember]
        public List<string> ItemJobIds { get; set; }
    }
}
