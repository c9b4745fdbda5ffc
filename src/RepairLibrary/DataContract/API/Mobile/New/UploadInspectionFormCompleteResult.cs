/*
 * Result returned when an inspection form upload completes; it extends MobileApiResult with upload
 * and last-update times, a secure link, phone call data and the order type.
 */
using System;
using System.Runtime.Serialization;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionFormCompleteResult : MobileApiResult
    {
        [DataMember]
        public DateTime UploadTime { get; set; }
        [DataMember]
        public DateTime LastUpdatedTime { get; set; }
        [DataMember]
        public string InspectionFormSecureLink { get; set; }
        [DataMember]
        public PhoneCallData PhoneCallData { get; set; }
        [DataMember]
        public OrderTypeDto OrderType { get; set; }
    }
}
