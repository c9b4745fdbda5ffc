/*
 * Carries one customer with a single vehicle's make, model, year, plates and VIN, serialized under
 * the contract name Customer.
 */
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.VehicleInfo.Dto
{
    [DataContract(Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration",
        Name = "Customer")]
    public class ApiCustomerAndVehicleDto
    {
        [DataMember]
        public string CustomerId { get; set; }
        /// <summary>
        /// These explicit names equal the property names, so renaming a property keeps its element
        /// name unchanged.
        /// </summary>
        [DataMember(Name = "FirstName")]
        public string FirstName { get; set; }
        [DataMember(Name = "LastName")]
        public string LastName { get; set; }
        [DataMember(Name = "Mobile")]
        public string Mobile { get; set; }
        [DataMember(Name = "Landline")]
        public string Landline { get; set; }
        [DataMember(Name = "Email")]
        public string Email { get; set; }
        [DataMember(Name = "Make")]
        public string Make { get; set; }
        [DataMember(Name = "Model")]
        public string Model { get; set; }
        [DataMember(Name = "Year")]
        public int? Year { get; set; }
        [DataMember(Name = "Plates")]
        public string Plates { get; set; }
        /// <summary>
        /// The wire element is VIN in capitals, not the property name Vin; a client sending Vin
        /// would leave this field empty.
        /// </summary>
        [DataMember(Name = "VIN")]
        public string Vin { get; set; }
    }
}
