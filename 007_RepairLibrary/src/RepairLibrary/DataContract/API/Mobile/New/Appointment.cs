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
    }
}
