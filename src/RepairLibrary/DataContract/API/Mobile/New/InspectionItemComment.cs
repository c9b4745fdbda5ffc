/*
 * A comment on an inspection item, made of a nullable numeric id, a text and a parameter string.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class InspectionItemComment
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string Parameter { get; set; }
    }
}
