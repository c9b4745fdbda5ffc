/*
 * Request to look up a repair order by vehicle identification number, with the app type inherited
 * from the request base.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class GetRepairOrderByVinInfo : MobileApiRequest
    {
        [DataMember]
        public string Vin { get; set; }
    }
}
