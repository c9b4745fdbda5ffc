using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using WellaVik.Common.Constants;
using WellaVik.Common.Logging;

namespace WellaVik.AndroidUI.Interop
{
    /// <summary>
    /// Sends errors to the analytics service (App Center) as "Error" events with the exception's
    /// type, message and stack trace.
    /// </summary>
    public class CloudLoggerInteropImplementation : ICloudLoggerInterop
    {
        public void Init()
        {
            AppCenter.Start(IsightsApiKeys.Key, typeof(Analytics));
        }

        public void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var eventProperties = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);
            eventProperties["Type"] = exception.GetType().FullName;
            eventProperties["Message"] = exception.Message;
            eventProperties["StackTrace"] = exception.StackTrace;
            Analytics.TrackEvent("Error", eventProperties);
        }
    }
}
