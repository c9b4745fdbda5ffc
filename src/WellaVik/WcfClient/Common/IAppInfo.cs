/*
 * Exposes read-only application, device, server, API and user details for the client. Every member
 * is a getter, so implementers decide how each value is produced.
 */
using WellaVik.WcfClient.Dto.Estimates;

namespace WellaVik.WcfClient.Common
{
    public interface IAppInfo
    {
        string ApplicationName { get; }
        string DeviceId { get; }
        string ApplicationNameEncoded { get; }
        string ApplicationVersion { get; }
        string ApiVersion { get; }
        string LanguageCode { get; }
        string BaseApiUrl { get; }
        string NewApiUrl { get; }
        string ApiKey { get; }

        MobileDeviceType DeviceType { get; }

        string CurrentServerUserId { get; }

        MobileAppType MobileAppType { get; }
    }
}
