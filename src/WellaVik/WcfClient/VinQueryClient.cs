#region

using System.Net;
using System.Net.Http;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Api.Mobile;
using WellaVik.WcfClient.Common;

#endregion

namespace WellaVik.WcfClient
{
    /// <summary>
    /// Client of the VIN decoding service: posts the VIN to {BaseApiUrl}/VinQuery; null for a VIN it
    /// does not know.
    /// </summary>
    public static class VinQueryClient
    {
        public static VinQueryResult Request(string vin)
        {
            var postContent = IocHelper.Get<ISerializer>().Serialize(new { Vin = vin });
            try
            {
                return IocHelper.Get<IRequestHelper>().Request<VinQueryResult>(IocHelper.Get<IAppInfo>().BaseApiUrl, "VinQuery", null, postContent, forcePost: true);
            }
            catch (HttpRequestException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }
    }
}
