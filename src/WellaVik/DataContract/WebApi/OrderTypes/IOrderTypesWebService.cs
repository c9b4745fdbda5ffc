/*
 * Fetches the list of order types asynchronously, with no input.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;

namespace WellaVik.DataContract.WebApi.OrderTypes
{
    public interface IOrderTypesWebService
    {
        Task<OrderTypeListResult> GetOrderTypes();
    }
}
