/*
 * Starts a file upload by sending only the file's GUID key.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadFileStartInfo
    {
        [DataMember]
        public Guid FileKey { get; set; }
    }
}
