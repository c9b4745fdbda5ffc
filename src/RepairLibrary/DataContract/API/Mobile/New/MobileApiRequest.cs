using System.Runtime.Serialization;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.Dto.Estimates;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Base of request messages; derived contracts inherit MobileAppType on the wire.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class MobileApiRequest
    {
        /// <summary>
        /// A type of the mobile application initiating a call.
        /// </summary>
        [DataMember]
        public MobileAppType MobileAppType { get; set; }
    }
}
