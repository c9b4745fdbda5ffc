/*
 * Serves as the base for web proxies. Each public request method turns a service name into a full
 * URL through the subclass's GetFullUrl. It then hands that URL, with any request body or file
 * path, to the injected invocator's method for the matching verb and returns that task unchanged.
 * Every request method is virtual, and the stored service name is kept for subclasses to use.
 */
using System;
using WellaVik.Common.WebProxies;
using System.Threading.Tasks;

namespace WellaVik.WebApi.WebProxies.Base.WebProxies
{
	public abstract class WebProxyBase
    {
        protected readonly IWebInvocator _webInvocator; 
        protected readonly string _urlServiceName;

        protected WebProxyBase(IWebInvocator webInvocator, string urlServiceName = null)
        {
            // Construction fails at once with ArgumentNullException when no invocator is given,
            // since every request method calls through it.
            _webInvocator = webInvocator ?? throw new ArgumentNullException(nameof(webInvocator));
            // A missing service name is stored as an empty string, so _urlServiceName is never
            // null.
            _urlServiceName = urlServiceName 
				?? string.Empty;
        }

		public virtual Task<TResult> UploadFileImplement<TResult>(
			string urlServiceName,
			object request,
			string localFilePath)
			where TResult : class
		{
			string fullUrl = this.GetFullUrl(urlServiceName);

            return this._webInvocator.UploadFile<TResult>(
				url: fullUrl, 
				request: request, 
				localFilePath: localFilePath);
		}

		public virtual Task<TResult> PostImplement<TResult>(string urlServiceName, object request)
			where TResult : class 
		{
			string fullUrl = this.GetFullUrl(urlServiceName);

			return this._webInvocator.Post<TResult>(fullUrl, request);
		}

		public virtual Task<TResult> GetImplement<TResult>(string urlServiceName)
			where TResult : class
		{
			string fullUrl = this.GetFullUrl(urlServiceName);

			return this._webInvocator.Get<TResult>(fullUrl);
		}

		public virtual Task<TResult> DeleteImplement<TResult>(
			string url)
			where TResult : class
		{
            string fullUrl = this.GetFullUrl(url);

			return this._webInvocator.Delete<TResult>(fullUrl);
		}

		public virtual Task<TResult> PutImplement<TResult>(
			string url, 
			object request)
			where TResult : class
		{
			string fullUrl = this.GetFullUrl(url);

            return this._webInvocator.Put<TResult>(fullUrl, request);
		}

		protected abstract string GetFullUrl(string url);
    }
}
