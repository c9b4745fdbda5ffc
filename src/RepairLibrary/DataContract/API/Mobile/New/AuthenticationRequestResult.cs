/*
 * Reply to an authentication request that pairs a status value with a user ID, which is nullable
 * so that it can be absent.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class AuthenticationRequestResult : MobileApiResult
    {
        [DataMember]
        public int? UserID { get; set; }

        [DataMember]
        public AuthenticationRequestResultStatus Status { get; set; }
    }
}
