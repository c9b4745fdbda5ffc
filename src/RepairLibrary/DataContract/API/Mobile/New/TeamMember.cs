/*
 * Serializable team member record, carried in UploadTeamMemberListResult, that holds both an
 * integer Id and a Guid Key.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New {
    [DataContract]
    public class TeamMember 
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Name { get; set; }
    
        /// <summary>
        /// Separate from Id; both travel on the wire, so dropping either one changes the data
        /// contract.
        /// </summary>
        [DataMember]
        public Guid Key { get; set; }
        
        [DataMember]
        public string Initials { get; set; }
    
        [DataMember]
        public string JobTitle { get; set; }
        
        [DataMember]
        public string Email { get; set; }
        
        [DataMember]
        public bool CanReceiveUploadNotifications { get; set; }
        
        [DataMember]
        public bool IsActive { get; set; }
    }
}
