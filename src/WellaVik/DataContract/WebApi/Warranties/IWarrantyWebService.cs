/*
 * Fetches the warranty history for a VIN asynchronously.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.Warranties.Dto;

namespace WellaVik.DataContract.WebApi.Warranties
{
    public interface IWarrantyWebService
    {
        Task<WarrantyHistoryResult> GetWarranties(string vin);
    }
}
