using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class Appointment
    {
        /// <summary>
        /// Sent in UTC; callers convert it to local time.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// The number the shop knows the appointment by; the order created from it carries it.
        /// </summary>
        [DataMember]
        public string Number { get; set; }
    }
}
