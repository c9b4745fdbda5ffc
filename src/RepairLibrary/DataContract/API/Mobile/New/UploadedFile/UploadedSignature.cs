/*
 * Signature upload that names a repair order and its agreement text, with the same members as
 * UploadedDeliverySignature.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New.UploadedFile
{
    [DataContract]
    public class UploadedSignature : UploadedFileBase
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }
        
        [DataMember]
        public string AgreementText { get; set; }
    }
}
