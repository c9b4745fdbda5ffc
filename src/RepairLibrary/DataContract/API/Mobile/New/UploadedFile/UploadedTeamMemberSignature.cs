/*
 * Signature upload for a team member, identified by the repair order number and the member's
 * integer server ID, under an explicit contract namespace.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New.UploadedFile")]
    public class UploadedTeamMemberSignature : UploadedFileBase
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

        [DataMember]
        public int TeamMemberServerId { get; set; }
    }
}
