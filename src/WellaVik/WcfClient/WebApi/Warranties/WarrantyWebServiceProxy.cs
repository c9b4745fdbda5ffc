/*
 * Retrieves the warranty history for a vehicle by posting its VIN to the
 * "vehicle-reception/warranty-history" service through the shared proxy base, which builds the
 * full URL and performs the call.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Warranties.Dto;
using WellaVik.WebApi.WebProxies.Base.WebProxies;
using WellaVik.WcfClient.Common;
using System.Net.Http;
using WellaVik.DataContract.WebApi.Warranties;

namespace WellaVik.WcfClient.WebApi.Warranties
{
    public class WarrantyWebServiceProxy : ApiWebProxyBase, IWarrantyWebService
    {
        public WarrantyWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo) 
            : base(webInvocator, appInfo) 
        { 
        }

        public Task<WarrantyHistoryResult> GetWarranties(string vin)
        {
            // The request pairs the VIN, passed on as given, with the mobile app type from the app
            // info held by the base.
            return this.PostImplement<WarrantyHistoryResult>(
                urlServiceName: "vehicle-reception/warranty-history", 
				request: new WarrantyRequest()
				{
					Vin = vin,
					MobileAppType = _appInfo.MobileAppType
				});
        }
    }
}
