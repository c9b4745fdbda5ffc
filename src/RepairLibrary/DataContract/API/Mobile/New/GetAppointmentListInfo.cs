/*
 * Request for the appointments that fall between two dates.
 */
using System;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetAppointmentListInfo : MobileApiRequest
    {
        /// <summary>
        /// Both dates are non-nullable, so an omitted DateFrom or DateTo arrives as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [DataMember]
        public DateTime DateFrom { get; set; }
        [DataMember]
        public DateTime DateTo { get; set; }
    }
}
