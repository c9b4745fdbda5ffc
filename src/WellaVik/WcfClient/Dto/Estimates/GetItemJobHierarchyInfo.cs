using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.Estimates
{
    /// <summary>
    /// Job catalogue of an item type for a vehicle; both empty asks for the general catalogue.
    /// </summary>
    [DataContract]
    public class GetItemJobHierarchyInfo : MobileApiRequest
    {
        [DataMember]
        public string Vin { get; set; }

        [DataMember]
        public string InspectionItemName { get; set; }
    }
}
