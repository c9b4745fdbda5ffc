/*
 * Response that carries one detailed appointment. If the element is absent, the property
 * deserializes as null.
 */
using System.Runtime.Serialization;


namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetAppointmentDetailsResult : MobileApiResult
    {
        [DataMember]
        public AppointmentDetailed Appointment { get; set; }

    }
}
