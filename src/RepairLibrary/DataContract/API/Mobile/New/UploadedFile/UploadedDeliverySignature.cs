/*
 * Delivery signature upload that names a repair order and its agreement text; the explicit
 * contract namespace fixes the wire namespace.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New.UploadedFile")]
    public class UploadedDeliverySignature : UploadedFileBase
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

        [DataMember]
        public string AgreementText { get; set; }
    }
}
