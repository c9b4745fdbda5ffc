/*
 * Proxy that reads the offer list: it posts a bare MobileApiRequest, whose only value set here is
 * MobileAppType, and returns the typed result task.
 */
using System.Threading.Tasks;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Offers;
using WellaVik.DataContract.WebApi.Offers.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.Offers
{
    public class OffersWebServiceProxy : ApiWebProxyBase, IOffersWebService
    {
        public OffersWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<OfferListResult> GetOffers()
        {
            // The method takes no filter parameters, so every call sends the same body.
            return PostImplement<OfferListResult>("vehicle-reception/offer-list", new MobileApiRequest
            {
                MobileAppType = _appInfo.MobileAppType
            });
        }
    }
}
