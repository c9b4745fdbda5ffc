using System;
using WellaVik.Common.WebProxies;
using WellaVik.WcfClient.Common;

namespace WellaVik.WebApi.WebProxies.Base.WebProxies
{
    /// <summary>
    /// Base of the web API proxies: relative urls are resolved against IAppInfo.NewApiUrl.
    /// </summary>
    public abstract class ApiWebProxyBase : WebProxyBase
    {
        protected readonly IAppInfo _appInfo;

        protected ApiWebProxyBase(IWebInvocator webInvocator, IAppInfo appInfo)
            : base(webInvocator)
        {
            _appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
        }

        protected override string GetFullUrl(string url)
        {
            return _appInfo.NewApiUrl.TrimEnd('/') + "/" + url;
        }
    }
}
