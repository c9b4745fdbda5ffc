/*
 * Response with shop details, release data and user permissions. It repeats three members of the
 * authentication reply but leaves out the status and global settings.
 */
using System.Runtime.Serialization;


namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetRepairShopInfoResult : MobileApiResult
    {
        [DataMember]
        public RepairShopInfo RepairShopInfo { get; set; }

        [DataMember]
        public ReleaseInfo ReleaseInfo { get; set; }

        [DataMember]
        public UserPermissions UserPermissions { get; set; }
    }
}
