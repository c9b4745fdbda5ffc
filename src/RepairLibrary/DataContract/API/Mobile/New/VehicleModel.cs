/*
 * A vehicle model within a VehicleMake; Name is its only member.
 */
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class VehicleModel
    {
        [DataMember]
        public string Name { get; set; }
    }
}
