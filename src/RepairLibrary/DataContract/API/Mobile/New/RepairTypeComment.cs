/*
 * Repair type comment with an id, a text and a fill-in-blank flag.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    [KnownType(typeof(MileageComment))]
    [KnownType(typeof(PlatesComment))]
    public class RepairTypeComment
    {
        [DataMember]
        public bool IsFillInBlank { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
