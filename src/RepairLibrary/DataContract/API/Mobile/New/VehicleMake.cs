/*
 * Vehicle make with a name and a list of VehicleModel entries, which forms a make-to-models tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RepairLibrary.DataContract.API.Mobile.New
{
    [DataContract]
    public class VehicleMake
    {
        [DataMember]
        public string VehicleMakeName { get; set; }
        
        [DataMember]
        public List<VehicleModel> Models { get; set; }
    }
}
