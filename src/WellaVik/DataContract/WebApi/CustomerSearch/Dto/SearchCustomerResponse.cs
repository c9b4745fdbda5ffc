/*
 * Returns customer search results as a list of customers, each with contact details and a nested
 * list of vehicles, on top of the shared MobileApiResult fields.
 */
using RepairLibrary.DataContract.API.Mobile.New;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace WellaVik.DataContract.WebApi.CustomerSearch.Dto
{
    /// <summary>
    /// None of these three classes has a [DataContract] attribute, so none sets an explicit
    /// contract name or namespace.
    /// </summary>
    public class CustomerDto
    {
        [DataMember]
        public Guid CustomerId { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Mobile { get; set; }
        [DataMember]
        public string Landline { get; set; }
        [DataMember]
        public List<VehicleDto> Vehicles { get; set; }
    }

    public class SearchCustomerResponse : MobileApiResult
    {
        [DataMember]
        public List<CustomerDto> Customers { get; set; }
    }

    public class VehicleDto
    {
        [DataMember]
        public string Vin { get; set; }
        [DataMember]
        public string Plates { get; set; }
        [DataMember]
        public string Make { get; set; }
        [DataMember]
        public string Model { get; set; }
        /// <summary>
        /// Year is a string here, unlike the nullable int used for year in the other vehicle
        /// contracts.
        /// </summary>
        [DataMember]
        public string Year { get; set; }
        [DataMember]
        public string Color { get; set; }
    }
}
