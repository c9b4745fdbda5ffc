/*
 * Asks for warranty history by VIN, on top of the shared MobileApiRequest fields.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.Warranties.Dto
{
    [DataContract]
    public class WarrantyRequest : MobileApiRequest
    {
        [DataMember]
        public string Vin { get; set; }
    }
}
