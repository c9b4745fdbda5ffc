using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.TowerStatus;
using WellaVik.DataContract.WebApi.TowerStatus.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.TowerStatus
{
    /// <summary>
    /// Tells whether a tower (the number put on a received car) is free or used by an order.
    /// </summary>
    public class TowerStatusWebServiceProxy : ApiWebProxyBase, ITowerStatusWebService
    {
        public TowerStatusWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public TowerStatusResponse GetTowerStatus(string towerNumber)
        {
            return PostImplement<TowerStatusResponse>("vehicle-reception/tower-status", new TowerStatusRequest
            {
                TowerNumber = towerNumber,
                MobileAppType = _appInfo.MobileAppType
            }).GetAwaiter().GetResult();
        }
    }
}
