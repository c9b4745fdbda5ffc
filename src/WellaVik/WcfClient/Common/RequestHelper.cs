/*
 * Builds one HTTP request for each call, sending a GET unless there is a body or forcePost is set,
 * and blocks on the shared HttpClient for the answer, which is deserialized and checked for
 * version or shop errors. The time limit is a per-request CancellationTokenSource because the
 * client itself never times out. At most one abortable request is tracked at a time, and
 * StopResponseWaitingForAbortableRequest cancels it. A cancelled request then returns null, while
 * a timeout or unreachable server yields an offline result when the contract type allows one.
 */
#region

using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Interfaces;

#endregion

namespace WellaVik.WcfClient.Common
{
    /// <summary>
    /// Sends a serialized request to {baseUrl}/{url} over HTTP and deserializes the answer. The app's API
    /// version goes in the "ApiVersion" header; an answer that reports a version mismatch or an inactive
    /// shop raises the matching event. A server that cannot be reached answers NoInternetConnection.
    /// </summary>
    public class RequestHelper : IRequestHelper
    {
        /// <summary>
        /// One client is shared by all instances, and the infinite timeout leaves the time limit to
        /// each request's cancellation token.
        /// </summary>
        private static readonly HttpClient _HttpClient = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly ISerializer _Serializer;
        private readonly IAppInfo _AppInfo;
        private CancellationTokenSource _AbortableRequest;

        public event EventHandler<ApiVersionMismatchEventArgs> ApiVersionMismatchReceived;

        public event EventHandler InactiveShopErrorCodeReturned;

        public RequestHelper(ISerializer serializer, IAppInfo appInfo)
        {
            _Serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
            _AppInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
        }

        public TDataContract Request<TDataContract>(string baseUrl,
            string url,
            Action<Stream> writePostContent,
            string postContent, bool forcePost = false, bool canAbort = false, int requestTimeout = 100000)
            where TDataContract : class, new()
        {
            var isPost = forcePost || writePostContent != null || postContent != null;
            // A trailing slash on the base is dropped so the two parts join with exactly one
            // slash: "api/" and "items" become "api/items".
            using var request = new HttpRequestMessage(isPost ? HttpMethod.Post : HttpMethod.Get, baseUrl.TrimEnd('/') + "/" + url);
            // Add validates the API version header, while the device and user headers are added
            // without validation.
            request.Headers.Add("ApiVersion", _AppInfo.ApiVersion);
            request.Headers.TryAddWithoutValidation("DeviceId", _AppInfo.DeviceId);
            request.Headers.TryAddWithoutValidation("UserId", _AppInfo.CurrentServerUserId);
            if (isPost)
            {
                // postContent's UTF-8 bytes are written first and writePostContent appends after
                // them, so when both are given the body is both in that order.
                var body = new MemoryStream();
                if (postContent != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(postContent);
                    body.Write(bytes, 0, bytes.Length);
                }
                writePostContent?.Invoke(body);
                request.Content = new ByteArrayContent(body.ToArray());
            }

            // requestTimeout is in milliseconds, so the default of 100000 cancels after 100
            // seconds.
            using var cancellation = new CancellationTokenSource(requestTimeout);
            if (canAbort)
            {
                // A newer abortable request replaces the one tracked before, which can then no
                // longer be stopped.
                _AbortableRequest = cancellation;
            }
            try
            {
                using var response = _HttpClient.SendAsync(request, cancellation.Token).GetAwaiter().GetResult();
                // The body is read before the status check, and a non-success status throws an
                // HttpRequestException with a status code, which the catch filter below does not
                // take.
                var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                var result = _Serializer.Deserialize<TDataContract>(text);
                OnAnswer(result as MobileApiResult);
                return result;
            }
            catch (Exception ex) when (ex is HttpRequestException { StatusCode: null } || ex is OperationCanceledException)
            {
                // An aborted request has no answer; an unreachable server or a timeout is reported as offline.
                if (canAbort && cancellation.IsCancellationRequested && _AbortableRequest == null)
                {
                    // StopResponseWaitingForAbortableRequest clears the field before it cancels,
                    // so a null field tells an abort apart from a timeout on the same request.
                    return null;
                }
                // Only a contract that is a MobileApiResult can carry the offline code; for any
                // other type the exception is rethrown.
                var offline = new TDataContract();
                if (offline is MobileApiResult offlineResult)
                {
                    offlineResult.ErrorCode = MobileApiErrorCode.NoInternetConnection;
                    return offline;
                }
                throw;
            }
            finally
            {
                // Clears the field only if it still holds this request's source, so a later
                // abortable request stays tracked.
                if (canAbort && _AbortableRequest == cancellation)
                {
                    _AbortableRequest = null;
                }
            }
        }

        public void StopResponseWaitingForAbortableRequest()
        {
            // The field is copied and cleared before Cancel so that the waiting request's catch
            // sees it as aborted.
            var abortable = _AbortableRequest;
            _AbortableRequest = null;
            abortable?.Cancel();
        }

        /// <summary>
        /// Answers that are not a MobileApiResult arrive as null and raise nothing.
        /// </summary>
        private void OnAnswer(MobileApiResult result)
        {
            if (result == null)
            {
                return;
            }
            if (result.ErrorCode == MobileApiErrorCode.ApiVersionMismatch)
            {
                // Passes the app's API version and the server's, which is null when the answer has
                // no configuration.
                ApiVersionMismatchReceived?.Invoke(this, new ApiVersionMismatchEventArgs(_AppInfo.ApiVersion, result.Configuration?.ApiVersion));
            }
            else if (result.ErrorCode == MobileApiErrorCode.RepairShopIsInactive)
            {
                InactiveShopErrorCodeReturned?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
