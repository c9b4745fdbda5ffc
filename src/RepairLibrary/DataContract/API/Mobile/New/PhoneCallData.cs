/*
 * Two flags that separately enable calls to a consumer's mobile phone and to their landline
 * number.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class PhoneCallData
    {
        [DataMember]
        public bool EnableCallToConsumerMobilePhone { get; set; }

        [DataMember]
        public bool EnableCallToConsumerLandlinePhoneNumber { get; set; }
    }
}
