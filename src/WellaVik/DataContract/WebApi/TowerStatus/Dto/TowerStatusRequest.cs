/*
 * Asks for the status of one tower, identified by a string number, in the same namespace as its
 * response.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.TowerStatus.Dto
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class TowerStatusRequest : MobileApiRequest
    {
        [DataMember]
        public string TowerNumber { get; set; }
    }
}
