/*
 * Request data to start an inspection form upload: a repair order number, an optional updated
 * number, an appointment ID, the VIN, a default priority and a start reception event.
 */
using System.Runtime.Serialization;
using WellaVik.DataContract.Api.New;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionFormStartInfo
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }
        [DataMember]
        public string CmosAppointmentID { get; set; }
        [DataMember]
        public string UpdatedRepairOrderNumber { get; set; }
        [DataMember]
        public string Vin { get; set; }
        /// <summary>
        /// This is a value type, so it stays Low when the sender leaves it out.
        /// </summary>
        [DataMember]
        public PriorityLevel DefaultPriorityLevel { get; set; }
        [DataMember]
        public StartReceptionEvent StartReceptionEvent { get; set; }
    }
}
