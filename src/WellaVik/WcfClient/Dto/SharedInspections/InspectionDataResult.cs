/*
 * Response holding one shared inspection: its id, order number, VIN, plates, optional mileage and
 * a list of items. Each item names its type by server id and name, and carries a PriorityLevel and
 * a list of comment strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.SharedInspections
{
    [DataContract]
    public class InspectionDataResult : MobileApiResult
    {
        [DataMember]
        public int InspectionId { get; set; }

        [DataMember]
        public string RoNumber { get; set; }

        [DataMember]
        public string Vin { get; set; }

        [DataMember]
        public string Plates { get; set; }

        /// <summary>
        /// Nullable, so a missing reading stays distinct from zero.
        /// </summary>
        [DataMember]
        public int? Mileage { get; set; }

        [DataMember]
        public List<SharedInspectionItem> ItemList { get; set; }
    }

    [DataContract]
    public class SharedInspectionItem
    {
        /// <summary>
        /// Server id of the item type.
        /// </summary>
        [DataMember]
        public int RepairTypeId { get; set; }

        [DataMember]
        public string RepairName { get; set; }

        [DataMember]
        public PriorityLevel Priority { get; set; }

        [DataMember]
        public List<string> Comments { get; set; }
    }
}
