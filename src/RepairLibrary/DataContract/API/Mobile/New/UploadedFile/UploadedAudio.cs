/*
 * Audio upload record: a RepairId, an order number and a length in seconds.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract]
    public class UploadedAudio : UploadedFileBase
    {
        [DataMember]
        public int RepairId { get; set; }
        
        [DataMember]
        public short OrderNumber { get; set; }
        
        /// <summary>
        /// The wire name is Duration, so renaming the property keeps the serialized name.
        /// </summary>
        [DataMember(Name = "Duration")]
        public int DurationSeconds { get; set; }
    }
}
