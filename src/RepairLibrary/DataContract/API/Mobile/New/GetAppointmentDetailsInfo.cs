/*
 * Request for one appointment, identified by the repair shop's own ID string. It inherits the
 * calling app type from the shared request base.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetAppointmentDetailsInfo : MobileApiRequest
    {
        /// <summary>
        /// Repair Shop side appointment unique identifier.        
        /// </summary>
        [DataMember]
        public string Id { get; set; }
    }
}
