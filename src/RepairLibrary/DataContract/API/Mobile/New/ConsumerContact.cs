/*
 * Serializable consumer contact record for the mobile API; each property is a data member, so
 * renaming one changes its wire name unless a Name is given.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class ConsumerContact
    {
        [DataMember]
        public string FirstName { get; set; }
        
        [DataMember]
        public string LastName { get; set; }
        
        [DataMember]
        public string Email { get; set; }
        
        [DataMember]
        public string Phone { get; set; }
        
        [DataMember]
        public string Landline { get; set; }
    }
}
