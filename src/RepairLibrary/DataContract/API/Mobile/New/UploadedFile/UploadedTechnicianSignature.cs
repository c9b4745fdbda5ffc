/*
 * Technician signature upload that carries only the repair order number, under an explicit
 * contract namespace.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New.UploadedFile")]
    public class UploadedTechnicianSignature : UploadedFileBase
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }
    }
}
