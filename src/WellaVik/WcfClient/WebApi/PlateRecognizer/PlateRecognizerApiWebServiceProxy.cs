/*
 * Proxy for the plate reader: posts the raw image bytes and the regions string to a relative route
 * and returns the parsed recognition data.
 */
using System.Threading.Tasks;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi;
using WellaVik.DataContract.WebApi.External.PlateRecognizerApi.Dto;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.PlateRecognizer
{
    /// <summary>
    /// Sends a JPEG to the plate recognition service with the regions to look for.
    /// </summary>
    public class PlateRecognizerApiWebServiceProxy : ApiWebProxyBase, IPlateRecognizerApiWebService
    {
        public PlateRecognizerApiWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<PlaterecognizerData> Recognize(byte[] imageBytes, string regions)
        {
            // Unlike the appointment, search and order proxies, this body carries no
            // MobileAppType, and the image goes in as a byte array field named Upload.
            return PostImplement<PlaterecognizerData>("plate-reader", new
            {
                Upload = imageBytes,
                Regions = regions
            });
        }
    }
}
