/*
 * Search response that lists shared inspections, each given only by its numeric id and order
 * number.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.SharedInspections
{
    [DataContract]
    public class SearchInspectionResult : MobileApiResult
    {
        [DataMember]
        public List<SharedInspectionInfo> InspectionList { get; set; }
    }

    [DataContract]
    public class SharedInspectionInfo
    {
        [DataMember]
        public int InspectionId { get; set; }

        [DataMember]
        public string RoNumber { get; set; }
    }
}
