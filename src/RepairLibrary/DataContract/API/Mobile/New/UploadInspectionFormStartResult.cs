/*
 * Start result that adds a repair order number to MobileApiResult.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// The explicit Namespace fixes the wire namespace, even if the CLR namespace changes.
    /// </summary>
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class UploadInspectionFormStartResult : MobileApiResult
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }
    }
}
