/*
 * Reception operations: the vehicle make list, posted with no content, and a repair order looked
 * up by VIN.
 */
#region

using RepairLibrary.DataContract.API.Mobile.New;

#endregion

namespace OrmTest
{
    public partial class CM4LibraryMobileClient
    {
        public VehicleMakeListResult GetVehicleMakeList()
        {
            return Call<VehicleMakeListResult>(nameof(GetVehicleMakeList), null);
        }

        public GetRepairOrderByVinResult GetRepairOrderByVin(GetRepairOrderByVinInfo vinInfo)
        {
            return Call<GetRepairOrderByVinResult>(nameof(GetRepairOrderByVin), vinInfo);
        }
    }
}
