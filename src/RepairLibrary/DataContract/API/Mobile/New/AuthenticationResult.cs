/*
 * Authentication reply that bundles the shop details, status, release data, global settings and
 * user permissions, so the client receives all of them in one response.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class AuthenticationResult : MobileApiResult
    {
        [DataMember]
        public RepairShopInfo RepairShopInfo { get; set; }

        [DataMember]
        public AuthenticationResultStatus Status { get; set; }

        [DataMember]
        public ReleaseInfo ReleaseInfo { get; set; }

        [DataMember]
        public GlobalSettings GlobalSettings { get; set; }

        [DataMember]
        public UserPermissions UserPermissions { get; set; }
    }
}
