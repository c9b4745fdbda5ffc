/*
 * Wraps the list of detailed appointments returned by an appointment search; it carries no
 * serialization attributes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.Appointment.Dto
{
    public class SearchAppointmentDetailListResponse 
    {
        public List<AppointmentDetailed> Appointments { get; set; }
    }

}
