/*
 * Describes a vehicle looked up by its VIN: make, model, year and a set of free-text specification
 * fields such as body style, engine, brakes, drive line, steering and transmission.
 */
using System.Runtime.Serialization;

namespace WellaVik.DataContract.Api.Mobile
{
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile")]
    public class VinQueryResult
    {
        [DataMember]
        public string Vin { get; set; }

        [DataMember]
        public string Make { get; set; }

        [DataMember]
        public string Model { get; set; }

        /// <summary>
        /// Year is the only field that isn't a string, and it is nullable, so an unknown year is
        /// sent as null rather than 0.
        /// </summary>
        [DataMember]
        public int? Year { get; set; }

        [DataMember]
        public string TrimLevel { get; set; }

        [DataMember]
        public string ManufacturedIn { get; set; }

        [DataMember]
        public string BodyStyle { get; set; }

        [DataMember]
        public string EngineType { get; set; }

        [DataMember]
        public string AntiBrakeSystem { get; set; }

        [DataMember]
        public string DriveLine { get; set; }

        [DataMember]
        public string SteeringType { get; set; }

        [DataMember]
        public string Transmission { get; set; }

        [DataMember]
        public string OtherNotes { get; set; }
    }
}
