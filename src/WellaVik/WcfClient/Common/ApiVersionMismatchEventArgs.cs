using System;

namespace WellaVik.WcfClient.Common
{
    /// <summary>
    /// This is event args for responding to API VersionMisMatch Exceptions that the API throws when the client API is out of date
    /// </summary>
    public class ApiVersionMismatchEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are stored as given, without checks; null is kept as null.
        /// </summary>
        public ApiVersionMismatchEventArgs(string currentVersion, string latestVersion)
        {
            this.CurrentVersion = currentVersion;
            this.LatestVersion = latestVersion;
        }

        /// <summary>
        /// Set only through the constructor, so handlers see fixed values.
        /// </summary>
        public string CurrentVersion
        {
            get; 
            private set;
        }

        public string LatestVersion
        {
            get; 
            private set;
        }
    }
}
