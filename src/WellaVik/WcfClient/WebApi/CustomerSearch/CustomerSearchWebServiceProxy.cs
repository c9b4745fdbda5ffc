/*
 * Proxy for customer search: posts any mix of VIN, plates and mobile number, with the app's
 * MobileAppType, to a relative vehicle-reception route and returns the typed task.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.CustomerSearch.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.CustomerSearch
{
    /// <summary>
    /// Finds customers and their vehicles by VIN, plates or mobile number.
    /// </summary>
    public class CustomerSearchWebServiceProxy : ApiWebProxyBase, ICustomerSearchWebService
    {
        /// <summary>
        /// A null appInfo makes the ApiWebProxyBase constructor throw ArgumentNullException, so
        /// _appInfo is never null in the calls below.
        /// </summary>
        public CustomerSearchWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<SearchCustomerResponse> Search(string vin = null, string plates = null, string mobile = null)
        {
            return PostImplement<SearchCustomerResponse>("vehicle-reception/customer-search", new
            {
                Vin = vin,
                Plates = plates,
                Mobile = mobile,
                _appInfo.MobileAppType
            });
        }
    }
}
