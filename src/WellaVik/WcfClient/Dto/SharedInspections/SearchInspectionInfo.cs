using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.SharedInspections
{
    /// <summary>
    /// An empty order number asks for every shared inspection of the shop.
    /// </summary>
    [DataContract]
    public class SearchInspectionInfo : MobileApiRequest
    {
        [DataMember]
        public string RoNumber { get; set; }
    }
}
