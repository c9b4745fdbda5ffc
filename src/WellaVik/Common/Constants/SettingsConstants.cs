namespace WellaVik.Common.Constants
{
    public static class SettingsConstants
    {
        #region Constants

        public const int RecentlyUsedTypesCount = 10;
        public const int RepairOrdersLocalStoreDays = 7;
        /// <summary>
        /// 4 * 1024 * 1024 = 4194304 bytes per chunk.
        /// </summary>
        public const long DefaultChunkSize = 4 * 1024 * 1024; // 4MB
        /// <summary>
        /// Milliseconds: 30 * 1000 = 30000, so 30 seconds between attempts.
        /// </summary>
        public const long AuthenticateRetryPeriod = 30 * 1000;
        public const int RateUsShowAfterSuccessfullySentInspectionsCount = 3;
        public const int RateUsShowAfterDays = 7;
        /// <summary>
        /// A VIN is 17 characters by standard, so input of any other length does not match this
        /// count.
        /// </summary>
        public const int VinCodeCount = 17;
        /// <summary>
        /// Fixed API version string used where no real version is supplied.
        /// </summary>
        public const string ApiVersionStub = "1.0.0";
        public const double InspectionFormTemplatesLocalCacheHours = 4.0;
        public const int RefreshPushTokenAfterDays = 7;
        /// <summary>
        /// Address of the server (both APIs), the start value of IAppInfo.BaseApiUrl and NewApiUrl;
        /// whoever starts the app may point it elsewhere before it starts.
        /// </summary>
        public static string ServerUrl { get; set; } = "http://127.0.0.1:5080";
        /// <summary>
        /// Where mail to support goes (inactive shop, database snapshots).
        /// </summary>
        public const string SupportEmail = "support@drasaren.example";

        #endregion
    }
}
