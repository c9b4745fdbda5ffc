/*
 * Describes one warranty record, with kilometers, a repair date, a free-text status and a
 * description, under the contract name Warranty.
 */
using System;
using System.Runtime.Serialization;

namespace WellaVik.DataContract.WebApi.Warranties.Dto
{
    [DataContract(Name = "Warranty", Namespace = @"http://schemas.datacontract.org/2004/07/RepairLibrary.DataContract.API.Mobile.BidirectionalIntegration")]
    public class WarrantyDto
    {
        /// <summary>
        /// Kilometers and RepairDate are nullable, so missing values serialize as nil.
        /// </summary>
        [DataMember]
        public int? Kilometers { get; set; }
        [DataMember]
        public DateTime? RepairDate { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
