/*
 * Returns one template's content as a tree. The result holds inspection form systems, and each
 * system holds its id, its name and the repair types it contains.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class InspectionFormTemplateResult : MobileApiResult
    {
        [DataMember]
        public List<InspectionFormSystem> InspectionFormSystemList { get; set; }
    }

    [DataContract]
    public class InspectionFormSystem
    {
        [DataMember]
        public int InspectionFormSystemId { get; set; }

        [DataMember]
        public string InspectionFormSystemName { get; set; }

        [DataMember]
        public List<RepairType> RepairTypeList { get; set; }
    }
}
