/*
 * Request that identifies a repair order only by its number. It does not derive from
 * MobileApiRequest.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.Api.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class ResumeOrderInfo
    {
        [DataMember]
        public string RepairOrderNumber { get; set; }
    }
}
