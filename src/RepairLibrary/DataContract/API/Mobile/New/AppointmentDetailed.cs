/*
 * Extends the appointment contract with contact, vehicle, job-type and assignment details for a
 * single appointment. No member order is set, so the serializer writes the base members first and
 * then these in alphabetical order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class AppointmentDetailed : Appointment
    {
        [DataMember]
        public string OrganizationId { get; set; }
        [DataMember]
        public string ApptCreatedByUserId { get; set; }
        /// <summary>
        /// Nullable, so a reply without this element deserializes to null rather than 0.
        /// </summary>
        [DataMember]
        public int? AssignedUserId { get; set; }
        [DataMember]
        public List<string> JobTypes { get; set; }
        [DataMember]
        public string ClientMobile { get; set; }
        [DataMember]
        public string ClientEmail { get; set; }
        [DataMember]
        public string VIN { get; set; }
        /// <summary>
        /// Nullable as well, so a missing promise date arrives as null instead of
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? PromiseDate { get; set; }
        [DataMember]
        public string Observations { get; set; }
    }
}
