/*
 * Video upload tied to a RepairId, with a short order number and a file creation time; unlike
 * UploadedImage, it has no overlay list.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract]
    public class UploadedVideo : UploadedFileBase
    {
        [DataMember]
        public int RepairId { get; set; }
        
        [DataMember]
        public short OrderNumber { get; set; }

        [DataMember]
        public DateTime FileCreatedDateTime { get; set; }
    }
}
