/*
 * Reads the server's version: posts a MobileApiRequest holding only MobileAppType and returns the
 * reply typed as string.
 */
using System.Threading.Tasks;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.WebProxies;
using WellaVik.DataContract.WebApi.Version;
using WellaVik.WcfClient.Common;
using WellaVik.WebApi.WebProxies.Base.WebProxies;

namespace WellaVik.WcfClient.WebApi.Version
{
    /// <summary>
    /// Reads the server's version string.
    /// </summary>
    public class VersionWebServiceProxy : ApiWebProxyBase, IVersionWebService
    {
        public VersionWebServiceProxy(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator, appInfo)
        {
        }

        public Task<string> GetVersion()
        {
            // ApiWebProxyBase.GetFullUrl trims trailing slashes from NewApiUrl and adds one, so a
            // base of api/ plus this route gives api/version.
            return PostImplement<string>("version", new MobileApiRequest
            {
                MobileAppType = _appInfo.MobileAppType
            });
        }
    }
}
