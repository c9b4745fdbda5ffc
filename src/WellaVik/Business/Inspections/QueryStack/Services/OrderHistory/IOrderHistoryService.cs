/*
 * Asynchronously loads a vehicle's order history as a list, keyed by VIN.
 */
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WellaVik.Business.Inspections.QueryStack.Services.OrderHistory;

public interface IOrderHistoryService
{
    Task<List<OrderHistoryDto>> GetOrdersHistory(string vin);
}
