/*
 * Permission flags for the client. An absent element deserializes as false.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UserPermissions
    {
        [DataMember]
        public bool AllowEditEstimates { get; set; }
    }
}
