/*
 * Request that names a repair order and a phone number type.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    /// <summary>
    /// Does not derive from MobileApiRequest, so it carries no MobileAppType.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class InitiateCallInfo
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }

        [DataMember]
        public PhoneNumberType PhoneNumberType { get; set; }
    }
}
