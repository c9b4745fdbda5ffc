namespace WellaVik.WcfClient.Common
{
    public interface IAppInfo
    {
        string ApplicationName { get; }
        string DeviceId { get; }
        /// <summary>
        /// Encoded form of ApplicationName for use where the plain text is not allowed.
        /// </summary>
        string ApplicationNameEncoded { get; }
        string ApplicationVersion { get; }
        string ApiVersion { get; }
        string LanguageCode { get; }
        string BaseApiUrl { get; }
        /// <summary>
        /// A second base address alongside BaseApiUrl; callers must choose the right one per
        /// endpoint.
        /// </summary>
        string NewApiUrl { get; }
        string ApiKey { get; }

        MobileDeviceType DeviceType { get; }

        string CurrentServerUserId { get; }

        MobileAppType MobileAppType { get; }
    }

    public enum MobileAppType
    {
        /// <summary>
        /// Explicit numbers matter if the value is sent to the server; do not renumber.
        /// </summary>
        CmBasic = 0,
        CmAdvanced = 1,
        CmDigital = 2
    }
}
