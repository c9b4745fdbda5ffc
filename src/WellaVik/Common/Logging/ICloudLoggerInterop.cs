/*
 * Declares an Init call and error tracking with optional string properties that default to null.
 */
using System;
using System.Collections.Generic;

namespace WellaVik.Common.Logging
{
    public interface ICloudLoggerInterop
    {
        void Init();
        void TrackError(Exception exception, IDictionary<string, string> properties = null);
    }
}
