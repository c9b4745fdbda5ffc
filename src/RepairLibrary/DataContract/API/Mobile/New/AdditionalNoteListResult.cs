/*
 * Response contract that returns a list of repair-type comments to the mobile client, on top of
 * the shared result members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class AdditionalNoteListResult : MobileApiResult
    {
        [DataMember]
        public List<RepairTypeComment> AdditionalNoteList { get; set; }
    }
}
