namespace WellaVik.Common.WebProxies
{
    /// <summary>
    /// A request that could not reach the server.
    /// </summary>
    public class DeviceOfflineException : Exception
    {
        public DeviceOfflineException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
