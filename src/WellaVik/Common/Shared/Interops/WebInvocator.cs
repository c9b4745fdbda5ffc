/*
 * Provides a file download through WebClient and a serializer-based HTTP client built on
 * WebRequest. WebInvocator's Get, Post, Put and Delete each run a blocking *Sync method on a pool
 * thread. Each *Sync method builds a request, sets ContentType and the verb, and calls
 * PrepareRequest. It then checks the status, returns default for an HTML body and otherwise
 * deserializes the reply with the injected ISerializer. Failures go to OnRequestException, which
 * logs them and may turn HTTP error responses and cancellations into typed exceptions. Subclasses
 * customise behaviour through the protected ContentType setter and the virtual hooks.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.WebProxies;

namespace WellaVik.Common.Shared.Interops
{
    /// <summary>
    /// Has no error handling of its own: a failed download throws out of DownloadFile to the
    /// caller.
    /// </summary>
    internal class WebInterop : WellaVik.Common.Interfaces.IWebInterop
    {
        public void DownloadFile(string url, string outputFilePath)
        {
            // The using block disposes the client even when DownloadFile throws.
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, outputFilePath);
            }
        }
    }

    /// <summary>
    /// Sends requests and deserializes replies with Serializer; non-OK status codes become typed
    /// exceptions via HandleResponseStatusCode.
    /// </summary>
    public class WebInvocator : IWebInvocator
    {
        /// <summary>
        /// Used in both directions: Serialize for POST and PUT bodies, Deserialize for every
        /// successful reply.
        /// </summary>
        public ISerializer Serializer { get; }

        /// <summary>
        /// Each instance gets its logger from LogManager when it is constructed. It is used by the
        /// default branch of HandleResponseStatusCode and by OnRequestException.
        /// </summary>
        private ILogger _logger = LogManager.GetLogger("WebInvocator");
        /// <summary>
        /// Sent on every request, including GET and DELETE, which have no body; subclasses change
        /// it through the protected setter.
        /// </summary>
        public string ContentType { get;
            protected set; }
        = "text/plain";

        public WebInvocator(ISerializer serializer)
        {
            Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
        }

        public virtual Task<TResult> Get<TResult>(string url)
        {
            // Runs the blocking request on a pool thread so callers can await it.
            return Task.Run(() => {
                return GetSync<TResult>(url);
            });
        }

        /// <summary>
        /// Can return default(TResult) in three ways: an unmapped non-OK status, a body starting
        /// with "&lt;html&gt;", or an exception that an override of OnRequestException swallows.
        /// </summary>
        public virtual TResult GetSync<TResult>(string url)
        {
            string serializedResult = null;

            try
            {
                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = this.ContentType;
                httpWebRequest.Method = "GET";
                // Runs after ContentType and Method are set, so an override sees them and can
                // still add headers before the request is sent.
                this.PrepareRequest(httpWebRequest);

                using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    // HttpWebResponse normally throws WebException for error statuses, so this
                    // branch covers non-error codes other than OK, such as 204; serializedResult
                    // is still null here.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        HandleResponseStatusCode(response.StatusCode, serializedResult);
                        return default(TResult);
                    }

                    // The whole reply is read into one string before deserializing, so large
                    // replies are held fully in memory.
                    using var streamReader = new StreamReader(response.GetResponseStream());
                    serializedResult = streamReader.ReadToEnd();

                    // An HTML page, for example from a captive portal or proxy, yields default
                    // instead of a deserialization error.
                    if (serializedResult != null && serializedResult.StartsWith("<html>"))
                    {
                        return default(TResult);
                    }

                    // Any body that is not an HTML page goes to the serializer, including an empty
                    // one; what that yields depends on the ISerializer implementation.
                    var result = this.Serializer.Deserialize<TResult>(serializedResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // The base OnRequestException always returns false or throws, so the exception is
                // rethrown unless a subclass overrides it.
                if (!this.OnRequestException(ex, url, null, null, serializedResult, null))
                {
                    // A bare throw keeps the original stack trace for SafeRunner and other
                    // callers.
                    throw;
                }
                else
                {
                    // Reached only when a subclass's OnRequestException returns true.
                    return default(TResult);
                }
            }
        }

        public virtual Task<TResult> Post<TResult>(string url, object request)
        {
            return Task.Run(() => {
                return PostSync<TResult>(url, request);
            });
        }

        /// <summary>
        /// Serialization is inside the try, so a Serialize failure also goes to OnRequestException,
        /// with serializedRequest still null.
        /// </summary>
        public virtual TResult PostSync<TResult>(string url, object request)
        {
            string serializedRequest = null;
            string serializedResult = null;

            try
            {
                serializedRequest = this.Serializer.Serialize(request);

                // The body is encoded as UTF-8, while ContentType carries no charset.
                var bytes = Encoding.UTF8.GetBytes(serializedRequest);

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = this.ContentType;
                httpWebRequest.Method = "POST";
                this.PrepareRequest(httpWebRequest);
                // The request stream is written and closed before GetResponse, so the full body is
                // sent before the reply is awaited.
                var dataStream = httpWebRequest.GetRequestStream();
                dataStream.Write(bytes, 0, bytes.Length);
                dataStream.Close();

                using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    // The body has not been read yet, so any exception thrown from here carries a
                    // null message text.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        HandleResponseStatusCode(response.StatusCode, serializedResult);
                        return default(TResult);
                    }

                    using var streamReader = new StreamReader(response.GetResponseStream());
                    serializedResult = streamReader.ReadToEnd();

                    if (serializedResult != null && serializedResult.StartsWith("<html>"))
                    {
                        return default(TResult);
                    }

                    var result = this.Serializer.Deserialize<TResult>(serializedResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Passes both the request object and its serialized form so an override can log or
                // retry with them.
                if (!this.OnRequestException(ex, url, request, serializedRequest, serializedResult, null))
                {
                    throw;
                }
                else
                {
                    return default(TResult);
                }
            }
        }

        /// <summary>
        /// Because the method is async, the NotSupportedException is stored in the returned Task
        /// and surfaces only when the caller awaits it.
        /// </summary>
        public virtual async Task<TResult> UploadFile<TResult>(string url, object request, string localFilePath)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Not virtual, unlike Get and Post; a subclass changes DELETE behaviour by overriding
        /// DeleteSync.
        /// </summary>
        public Task<TResult> Delete<TResult>(string url)
        {
            return Task.Run(() => {
                return DeleteSync<TResult>(url);
            });
        }

        /// <summary>
        /// Sends no request body; only the URL and the headers from PrepareRequest identify what is
        /// deleted.
        /// </summary>
        public virtual TResult DeleteSync<TResult>(string url)
        {
            string serializedResult = null;

            try
            {
                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = this.ContentType;
                httpWebRequest.Method = "DELETE";
                this.PrepareRequest(httpWebRequest);

                using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        HandleResponseStatusCode(response.StatusCode, serializedResult);
                        return default(TResult);
                    }

                    using var streamReader = new StreamReader(response.GetResponseStream());
                    serializedResult = streamReader.ReadToEnd();

                    if (serializedResult != null && serializedResult.StartsWith("<html>"))
                    {
                        return default(TResult);
                    }

                    var result = this.Serializer.Deserialize<TResult>(serializedResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (!this.OnRequestException(ex, url, null, null, serializedResult, null))
                {
                    throw;
                }
                else
                {
                    return default(TResult);
                }
            }
        }

        /// <summary>
        /// Not virtual; overriding PutSync is the way to change PUT handling.
        /// </summary>
        public Task<TResult> Put<TResult>(string url, object request)
        {
            return Task.Run(() => {
                return PutSync<TResult>(url, request);
            });
        }

        public virtual TResult PutSync<TResult>(string url, object request)
        {
            string serializedRequest = null;
            string serializedResult = null;

            try
            {
                serializedRequest = this.Serializer.Serialize(request);

                var bytes = Encoding.UTF8.GetBytes(serializedRequest);

                WebRequest httpWebRequest = WebRequest.Create(url);
                httpWebRequest.ContentType = this.ContentType;
                httpWebRequest.Method = "PUT";
                this.PrepareRequest(httpWebRequest);
                var dataStream = httpWebRequest.GetRequestStream();
                dataStream.Write(bytes, 0, bytes.Length);
                dataStream.Close();

                using (var response = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    // Unlike GET, POST and DELETE, the body is read before the status check so
                    // error codes carry the reply text.
                    using var streamReader = new StreamReader(response.GetResponseStream());

                    serializedResult = streamReader.ReadToEnd();

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        HandleResponseStatusCode(response.StatusCode, serializedResult);
                        return default(TResult);
                    }

                    if (serializedResult != null && serializedResult.StartsWith("<html>"))
                    {
                        return default(TResult);
                    }

                    var result = this.Serializer.Deserialize<TResult>(serializedResult);
                    return result;
                }
            }
            catch (Exception ex)
            {
                if (!this.OnRequestException(ex, url, request, serializedRequest, serializedResult, null))
                {
                    throw;
                }
                else
                {
                    return default(TResult);
                }
            }
        }

        /// <summary>
        /// Maps status codes to exception types that SafeRunner treats differently: 403 becomes
        /// UnauthorizedAccessException, which is never sent to the cloud.
        /// </summary>
        protected virtual void HandleResponseStatusCode(HttpStatusCode statusCode, string serializedResult)
        {
            // Several codes map to the same exception type: 404 and 501 both become
            // InvalidOperationException and differ only by the reply text in the message. No
            // mapped exception keeps the original WebException as an inner exception.
            switch (statusCode)
            {
                // Reached only if a caller passes OK, since the *Sync methods call this only on
                // non-OK codes.
                case HttpStatusCode.OK:
                    return;
                case HttpStatusCode.BadRequest:
                    // A 400 reply with body "bad id" becomes FormatException("bad id").
                    throw new FormatException(serializedResult);
                case HttpStatusCode.Conflict:
                    throw new InvalidConfigurationException(serializedResult);
                case HttpStatusCode.NotFound:
                    throw new InvalidOperationException(serializedResult);
                case HttpStatusCode.Forbidden:
                    throw new UnauthorizedAccessException(serializedResult);
                case HttpStatusCode.NotImplemented:
                    throw new InvalidOperationException(serializedResult);
                case HttpStatusCode.InternalServerError:
                    // SafeRunner has no special case for this type, so it gets the generic popup
                    // and is sent to the cloud.
                    throw new ServerErrorException(serializedResult);
                // Unlisted codes only log a warning, so the caller returns default(TResult)
                // silently.
                default:
                    // Returns without throwing. In a *Sync method the caller then returns
                    // default(TResult); from HandleWebException, the original WebException is
                    // rethrown.
                    _logger.Warn($"status code not supported: {statusCode}");
                    return;
            }
        }

        /// <summary>
        /// Override point for headers or credentials, called after method and content type are set
        /// and before the body is written.
        /// </summary>
        protected virtual void PrepareRequest(WebRequest request)
        {
        }

        /// <summary>
        /// Returning true means swallow and return default; returning false rethrows. A
        /// WebException with an HTTP response throws the mapped exception from inside this call.
        /// </summary>
        public virtual bool OnRequestException(Exception ex, string url, object request, string serializedRequest, string serializedResult, string localFilePath)
        {
            // serializedResult is null here whenever the failure happened before the body was
            // read, for example in a GET with a non-OK status.
            _logger.Log(LogLevel.Warning, "Requrest failed url: " + url + " result: " + serializedResult, null, ex, null, null, null, null, null);

            // HandleWebException may throw a mapped exception from inside the caller's catch
            // block, which replaces the WebException the caller would otherwise rethrow.
            if (ex is WebException wex)
            {
                this.HandleWebException(wex);
            }
            else if (ex is TaskCanceledException || ex is OperationCanceledException)
            {
                // Cancellation is reported as DeviceOfflineException so SafeRunner shows the
                // offline prompt and skips cloud reporting.
                throw new DeviceOfflineException("", ex);
            }
            else
            {
                // Other exceptions, such as serializer errors, only break into an attached
                // debugger and then fall through to return false.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
            // The base handler returns false or throws, and never swallows a failure.
            return false;
        }

        private void HandleWebException(WebException wex)
        {
            // Failures without an HTTP response, such as DNS or connection errors, fall through
            // and the original WebException is rethrown.
            var httpResponse = wex.Response as HttpWebResponse;
            if (httpResponse != null)
            {
                // Disposing the reader also disposes the error response stream.
                using var streamReader = new StreamReader(httpResponse.GetResponseStream());
                var serializedResult = streamReader.ReadToEnd();
                // A 403 with body "denied" becomes UnauthorizedAccessException("denied"), which
                // SafeRunner routes to OnUnauthorizedAccessException without cloud reporting. An
                // unlisted code such as 401 only logs a warning here.
                this.HandleResponseStatusCode(httpResponse.StatusCode, serializedResult);
            }
        }
    }
}
