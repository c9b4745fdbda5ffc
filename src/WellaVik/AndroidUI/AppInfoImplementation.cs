/*
 * Supplies the Android app's identity and API settings through IAppInfo. Name, version, API
 * version and app type are fixed, while the device id and user id are read from AppStateLogic and
 * UserLogic on each access. The API URLs, language, key and device type are settable and keep
 * whatever callers assign.
 */
using WellaVik.Common.Helpers;
using WellaVik.Common.Constants;
using WellaVik.WcfClient.Common;
using WellaVik.WcfClient.Dto.Estimates;
using WellaVik.DataContract;
using OrmTest;

namespace WellaVik.AndroidUI
{
    public class AppInfoImplementation : IAppInfo
    {
        public string ApplicationName
        {
            get { return "DrasaRen Plus"; }
        }

        public string DeviceId
        {
            get
            {
                // Falls back to an empty string, not null, while AppStateLogic has no instance.
                if (AppStateLogic.Instance != null)
                {
                    return AppStateLogic.Instance.DeviceId;
                }

                return "";
            }
        }

        public string ApplicationNameEncoded
        {
            get { return HttpHelper.UrlEncode(ApplicationName, null); }
        }

        public string ApplicationVersion
        {
            get { return "2.0.01"; }
        }

        public string ApiVersion
        {
            get { return "1.1.3"; }
        }

        public string LanguageCode { get; set; }

        /// <summary>
        /// Both URLs start as SettingsConstants.ServerUrl and change only when assigned.
        /// </summary>
        public string BaseApiUrl
        {
            get;
            set;
        } = SettingsConstants.ServerUrl;

        public string NewApiUrl
        {
            get;
            set;
        } = SettingsConstants.ServerUrl;

        public string ApiKey { get; set; }

        public MobileDeviceType DeviceType { get; set; }

        public string CurrentServerUserId
        {
            get
            {
                var currentUser = UserLogic.CurrentUser;
                // Null when UserLogic has no current user; otherwise the server id as text.
                return currentUser == null ? null : currentUser.ServerUserId.ToString();
            }
        }

        public MobileAppType MobileAppType
        {
            get { return MobileAppType.Android; }
        }
    }
}
