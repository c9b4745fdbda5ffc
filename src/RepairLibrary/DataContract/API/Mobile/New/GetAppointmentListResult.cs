/*
 * Response that lists appointments in the base Appointment form, unlike the details call, which
 * returns the AppointmentDetailed subtype.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetAppointmentListResult : MobileApiResult
    {
        [DataMember]
        public List<Appointment> Appointments { get; set; }
    }
}
