/*
 * Request data that closes an inspection item upload; it carries an int RepairId, the same type
 * UploadInspectionItemStartResult returns, plus a media count, comments and optional pricing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionItemCompleteInfo
    {
        [DataMember]
        public int RepairId { get; set; }
        [DataMember]
        public int MediaFileCount { get; set; }
        [DataMember]
        public List<InspectionItemComment> CommentList { get; set; }
        /// <summary>
        /// These are nullable, so an unset quantity, price or time is sent as nil rather than as
        /// zero.
        /// </summary>
        [DataMember]
        public int? PartsQuantity { get; set; }
        [DataMember]
        public decimal? PartsPrice { get; set; }
        [DataMember]
        public decimal? LaborPrice { get; set; }
        [DataMember]
        public double? LaborTime { get; set; }
        [DataMember]
        public decimal? OtherPrice { get; set; }
        [DataMember]
        public int? CreationOffsetMilliseconds { get; set; }
    }
}
