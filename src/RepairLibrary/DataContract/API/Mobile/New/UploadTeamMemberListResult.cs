/*
 * Team member list result that also carries two flags, which turn the add-customer-contact and
 * add-internal-contact features on or off.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadTeamMemberListResult : MobileApiResult
    {
        [DataMember]
        public List<TeamMember> TeamMemberList { get; set; }

        [DataMember]
        public bool EnableAddCustomerContactFeature { get; set; }
        
        [DataMember]
        public bool EnableAddInternalContactFeature { get; set; }
    }
}
