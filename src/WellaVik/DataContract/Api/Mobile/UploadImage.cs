/*
 * Upload result for an image. It adds the file size as a 32-bit int and a GUID identifier to the
 * base upload members.
 */
using System;
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.Mobile.Base;

namespace WellaVik.DataContract.Api.Mobile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class UploadImage : UploadResult
    {
        [DataMember]
        public int FileSize { get; set; }
        [DataMember]
        public Guid ID { get; set; }
    }
}
