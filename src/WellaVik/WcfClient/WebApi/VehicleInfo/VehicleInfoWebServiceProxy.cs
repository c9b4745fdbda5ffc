using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.VehicleInfo;
using WellaVik.DataContract.WebApi.VehicleInfo.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.VehicleInfo
{
    /// <summary>
    /// Finds the customer and vehicle the shop's system holds for a VIN or plates.
    /// </summary>
    public class VehicleInfoWebServiceProxy : ApiWebProxyBase, IVehicleInfoWebService
    {
        public VehicleInfoWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<VehicleInfoResponse> GetVehicleInfo(VehicleInfoRequest request)
        {
            return PostImplement<VehicleInfoResponse>("vehicle-reception/customer-data", request);
        }
    }
}
