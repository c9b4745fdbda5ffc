/*
 * One repair type within an inspection form. It holds a numeric id, a name, free-text details,
 * technical details with parameters and intervals, and a list of comments that may contain derived
 * comment types.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class RepairType
    {
        [DataMember]
        public int RepairId { get; set; }

        [DataMember]
        public string RepairName { get; set; }

        [DataMember]
        public string Details { get; set; }

        [DataMember]
        public RepairTypeTechnicalDetails TechnicalDetails { get; set; }

        [DataMember]
        public List<RepairTypeComment> CommentList { get; set; }
    }
}
