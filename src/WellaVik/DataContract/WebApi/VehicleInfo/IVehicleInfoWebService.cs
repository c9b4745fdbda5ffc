/*
 * Fetches vehicle information asynchronously from a single request object.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.VehicleInfo.Dto;

namespace WellaVik.DataContract.WebApi.VehicleInfo
{
    public interface IVehicleInfoWebService
    {
        Task<VehicleInfoResponse> GetVehicleInfo(VehicleInfoRequest request);
    }
}
