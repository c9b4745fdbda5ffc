/*
 * Creates an order asynchronously from a single request object and returns a CreateOrderResult.
 */
using System.Threading.Tasks;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.WebApi.PublicInterfaces.Orders.Dto;

namespace WellaVik.WebApi.PublicInterfaces.Orders
{
    public interface ICreateOrderWebService
    {
        Task<CreateOrderResult> CreateOrder(CreateOrderRequest request);
    }
}
