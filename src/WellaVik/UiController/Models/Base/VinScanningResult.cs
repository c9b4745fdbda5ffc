/*
 * Data-contract result whose only serialized member is the Vin string.
 */
using System.Runtime.Serialization;

namespace WellaVik.UiController.Models.Base
{
    [DataContract]
    public class VinScanningResult
    {
        [DataMember]
        public string Vin { get; set; }
    }
}
