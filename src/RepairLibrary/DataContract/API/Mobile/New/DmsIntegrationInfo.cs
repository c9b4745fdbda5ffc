/*
 * Flags that describe a shop's DMS integration for the mobile client.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Obsolete is applied both to the class and to HasIntegration. Code that references either one
    /// compiles with a warning, while serialization still includes every member.
    /// </summary>
    [System.Obsolete("DELETE AFTER NEXT FORCE UPGRADE")]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class DmsIntegrationInfo
    {
        [DataMember]
        [System.Obsolete("DELETE AFTER NEXT FORCE UPGRADE")]
        public bool HasIntegration { get; set; }

        [DataMember]
        public bool IsBidirectionalIntegrationEnabled { get; set; }

        [DataMember]
        public bool IsRoNumberInputAllowed { get; set; }
    }
}
