/*
 * Final upload of an inspection form. It carries the repair order number, an appointment id and
 * number, the template id, a VIN query result, consumer contacts, team member assignments, notes,
 * vehicle readings, recording and delivery dates, and the order type. Most numeric and date
 * members are nullable, so the client can leave them unset and they serialize as nil.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.Mobile;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionFormCompleteInfo
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

		[DataMember]
		public string CmosAppointmentId { get; set; }

		[DataMember]
		public string CmosAppointmentNumber { get; set; }

        [DataMember]
        public int? InspectionFormTemplateId { get; set; }

        [DataMember]
        public VinQueryResult VehicleInfo { get; set; }

        [DataMember]
        public List<ConsumerContact> ConsumerContactList { get; set; }

        /// <summary>
        /// Ids of the team members to notify about the upload.
        /// </summary>
        [DataMember]
        public List<int> UploadNotificationTemMemberIdList { get; set; }

        /// <summary>
        /// A single consumer contact, held apart from ConsumerContactList.
        /// </summary>
        [DataMember]
        public ConsumerContact Consumer { get; set; }

        /// <summary>
        /// The assigned and in-charge team member ids are separate members, and each is nullable.
        /// </summary>
        [DataMember]
        public int? AssignedToTeamMemeberId { get; set; }

        [DataMember]
        public int? InChargeTeamMemeberId { get; set; }

        [DataMember]
        public List<string> AdditionalNoteList { get; set; }

        [DataMember]
        public int? Mileage { get; set; }

        [DataMember]
        public string Plates { get; set; }

        [DataMember]
        public string KBA { get; set; }

        [DataMember]
        public string Tower { get; set; }

        [DataMember]
        public DateTime? RecordingStartDate { get; set; }

        [DataMember]
        public DateTime? RecordingEndDate { get; set; }

        [DataMember]
        public DateTime? DeliveryDate { get; set; }

        [DataMember]
        public OrderTypeDto OrderType { get; set; }
    }
}
