/*
 * Reports that a file upload has finished. The file is identified by a GUID key and a numeric id,
 * and the message also carries a checksum string and the uploaded file object.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadFileCompleteInfo
    {
        [DataMember]
        public Guid FileKey { get; set; }

        [DataMember]
        public int FileId { get; set; }
        
        [DataMember]
        public string CheckSum { get; set; }

        [DataMember]
        public UploadedFile.UploadedFileBase File { get; set; }
    }
}
