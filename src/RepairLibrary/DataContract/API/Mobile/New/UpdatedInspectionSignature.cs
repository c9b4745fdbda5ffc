/*
 * Carries the agreement text string for an updated inspection's signature.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UpdatedInspectionSignature
    {
        [DataMember]
        public string AgreementText { get; set; }
    }
}
