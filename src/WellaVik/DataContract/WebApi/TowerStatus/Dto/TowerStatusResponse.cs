/*
 * Returns the same two fields as TowerStatusDto, but as a data contract that also carries the
 * shared MobileApiResult fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.TowerStatus.Dto
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class TowerStatusResponse : MobileApiResult
    {
        [DataMember]
        public bool IsAvailable { get; set; }
        [DataMember]
        public string UsedByOrder { get; set; }
    }
}
