/*
 * Start result that adds an integer RepairId to MobileApiResult.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class UploadInspectionItemStartResult : MobileApiResult
    {
        [DataMember]
        public int RepairId { get; set; }
    }
}
