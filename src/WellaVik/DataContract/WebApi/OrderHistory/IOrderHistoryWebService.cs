/*
 * Fetches the order history for one vehicle, identified by its VIN, asynchronously.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;

namespace WellaVik.DataContract.WebApi.OrderHistory
{
    public interface IOrderHistoryWebService
    {
        Task<OrderHistoryResult> GetOrderHistory(string vin);
    }
}
