/*
 * Proxy for a vehicle's order history: wraps the VIN and the app's MobileAppType in an
 * OrderHistoryRequest, posts it to a relative route and returns the typed task.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.OrderHistory;
using WellaVik.DataContract.WebApi.OrderHistory.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.OrderHistory
{
    /// <summary>
    /// Lists the earlier orders of a vehicle.
    /// </summary>
    public class OrderHistoryWebServiceProxy : ApiWebProxyBase, IOrderHistoryWebService
    {
        public OrderHistoryWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        /// <summary>
        /// The VIN is passed through as given, null or empty included, and nothing is validated
        /// here.
        /// </summary>
        public Task<OrderHistoryResult> GetOrderHistory(string vin)
        {
            return PostImplement<OrderHistoryResult>("vehicle-reception/order-history", new OrderHistoryRequest
            {
                Vin = vin,
                MobileAppType = _appInfo.MobileAppType
            });
        }
    }
}
