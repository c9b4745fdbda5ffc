/*
 * Request that asks for one shared inspection by its numeric id, on the MobileApiRequest base.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Dto.SharedInspections
{
    [DataContract]
    public class InspectionDataInfo : MobileApiRequest
    {
        [DataMember]
        public int InspectionId { get; set; }
    }
}
