/*
 * Fetches the list of order types from the server by posting to the
 * "vehicle-reception/order-type-list" service through the shared proxy base, which builds the full
 * URL and returns the typed result task.
 */
using WellaVik.Common.WebProxies;
using System.Threading.Tasks;
using WellaVik.WcfClient.Common;
using WellaVik.DataContract.WebApi.OrderTypes;
using WellaVik.WebApi.WebProxies.Base.WebProxies;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using RepairLibrary.DataContract.API.Mobile.New;

namespace WellaVik.WcfClient.Api.OrderTypes
{
    public class OrderTypeWebServiceProxy : ApiWebProxyBase, IOrderTypesWebService
    {
        public OrderTypeWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo) 
            : base(webInvocator, appInfo)
        {
        }

        public Task<OrderTypeListResult> GetOrderTypes()
        {
            // The request carries only the mobile app type, read from the app info handed to the
            // base constructor.
            return PostImplement<OrderTypeListResult>("vehicle-reception/order-type-list", new MobileApiRequest
            {
                MobileAppType = _appInfo.MobileAppType
            });
        }
    }
}
