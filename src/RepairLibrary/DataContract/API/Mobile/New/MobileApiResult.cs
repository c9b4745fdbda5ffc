/*
 * Base class for mobile API responses. Derived results inherit an error code, a configuration
 * object and a message, and DataContractSerializer writes these before the derived members.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class MobileApiResult
    {
        [DataMember]
        public MobileApiErrorCode ErrorCode { get; set; }

        [DataMember]
        public MobileApiConfiguration Configuration { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
