/*
 * Creates an order by posting the caller's request to the "vehicle-reception/create-order" service
 * through the shared proxy base and returning the typed result task.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.WebApi.WebProxies.Base.WebProxies;
using WellaVik.WcfClient.Common;
using WellaVik.DataContract.WebApi.Orders.Dto;
using WellaVik.WebApi.PublicInterfaces.Orders.Dto;
using WellaVik.WebApi.PublicInterfaces.Orders;

namespace WellaVik.WebApi.WebProxies.Orders
{
    public class CreateOrderWebServiceProxy : ApiWebProxyBase, ICreateOrderWebService
    {
        public CreateOrderWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<CreateOrderResult> CreateOrder(CreateOrderRequest request)
        {
            // The request is sent exactly as the caller built it, and this method sets no field on
            // it.
            return PostImplement<CreateOrderResult>("vehicle-reception/create-order", request);
        }
    }
}
