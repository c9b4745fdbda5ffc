using System;
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.Mobile.Base;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.Mobile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class UploadComplete : UploadResult
    {
        /// <summary>
        ///   The link to view the inspection.
        /// </summary>
        [DataMember]
        public string SecureLink  { get; set; }

        /// <summary>
        /// Url to read only inspection form
        /// </summary>
        [DataMember]
        public string InspectionFormSecureLink { get; set; }

        /// <summary>
        /// Neither time is nullable; an unset value deserializes as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime UploadTime { get; set; }

        [DataMember]
        public DateTime LastUpdatedTime { get; set; }
    }
}
