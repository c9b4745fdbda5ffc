/*
 * Carries the data for creating an order: appointment number, customer name and contacts, vehicle
 * plates, brand, model, year, VIN and mileage, an order type key, an order date and extra notes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.DataContract.WebApi.Orders.Dto
{
    /// <summary>
    /// No [DataContract] attribute is applied here, unlike on CreateOrderResult, so no explicit
    /// contract name or namespace is set.
    /// </summary>
    public class CreateOrderRequest : MobileApiRequest
    {
        [DataMember]
        public string AppointmentNumber { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string MainPhone { get; set; }
        [DataMember]
        public string MobilePhone { get; set; }
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string Plates { get; set; }
        [DataMember]
        public string Brand { get; set; }
        [DataMember]
        public string Model { get; set; }
        /// <summary>
        /// Year, Mileage and OrderDate are nullable, so the client can leave them unset.
        /// </summary>
        [DataMember]
        public int? Year { get; set; }
        [DataMember]
        public string Cone { get; set; }
        [DataMember]
        public string Vin { get; set; }
        [DataMember]
        public int? Mileage { get; set; }
        [DataMember]
        public string OrderTypeKey { get; set; }
        [DataMember]
        public DateTime? OrderDate { get; set; }
        [DataMember]
        public List<string> AdditionalNoteList { get; set; }
    }
}
