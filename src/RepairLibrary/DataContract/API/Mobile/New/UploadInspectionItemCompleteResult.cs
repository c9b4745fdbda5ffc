/*
 * Completion result for an inspection item; it adds upload and last-update times and a secure link
 * to MobileApiResult.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionItemCompleteResult : MobileApiResult
    {
        [DataMember]
        public DateTime UploadTime { get; set; }
        [DataMember]
        public DateTime LastUpdatedTime { get; set; }
        [DataMember]
        public string InspectionItemSecureLink { get; set; }
    }
}
