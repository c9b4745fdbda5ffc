/*
 * Consumer and vehicle details of a repair order found by VIN. The type is declared under the
 * RepairLibrary contract namespace so that it matches the result that wraps it.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile.New
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.New")]
    public class RepairOrderByVin
    {
        [DataMember]
        public string ConsumerFirstName { get; set; }

        [DataMember]
        public string ConsumerLastName { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps LandLine out of the serialized contract, so it is never sent and
        /// is null after deserialization.
        /// </summary>
        [IgnoreDataMember]
        public string LandLine { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Make { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public int? Year { get; set; }

        /// <summary>
        /// Also excluded from serialization. A value set here exists only on the in-process object
        /// and never reaches the client.
        /// </summary>
        [IgnoreDataMember]
        public string Vin { get; set; }

        [DataMember]
        public string Plates { get; set; }
    }
}
