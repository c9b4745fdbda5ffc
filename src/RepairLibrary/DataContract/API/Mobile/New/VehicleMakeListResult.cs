/*
 * Result that wraps a list of vehicle makes, each of which holds its models.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class VehicleMakeListResult : MobileApiResult
    {
        [DataMember]
        public List<VehicleMake> VehicleMakeList { get; set; }
    }
}
