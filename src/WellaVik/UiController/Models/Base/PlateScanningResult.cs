/*
 * Data-contract result whose only serialized member is the Plate string.
 */
using System.Runtime.Serialization;

namespace WellaVik.UiController.Models.Base
{
    [DataContract]
    public class PlateScanningResult
    {
        [DataMember]
        public string Plate { get; set; }
    }
}
