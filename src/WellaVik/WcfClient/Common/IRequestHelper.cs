/*
 * Contract for a helper that sends a request built from a base URL and a path, and returns the
 * result as a data contract type, which must be a class with a parameterless constructor.
 */
#region

using System;
using System.IO;
using WellaVik.WcfClient.Dto;

#endregion

namespace WellaVik.WcfClient.Common
{
    public interface IRequestHelper
    {
        event EventHandler<ApiVersionMismatchEventArgs> ApiVersionMismatchReceived;

        event EventHandler InactiveShopErrorCodeReturned;

        /// <summary>
        /// Post content comes either through the stream callback or as a string; requestTimeout
        /// defaults to 100000, and canAbort marks a request that
        /// StopResponseWaitingForAbortableRequest may stop waiting on.
        /// </summary>
        TDataContract Request<TDataContract>(string baseUrl,
            string url,
            Action<Stream> writePostContent,
            string postContent, bool forcePost = false, bool canAbort = false, int requestTimeout = 100000)
            where TDataContract : class, new();

        void StopResponseWaitingForAbortableRequest();
    }
}
