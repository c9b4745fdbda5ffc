/*
 * Holds string constants that name push notification targets, along with the parameter keys used
 * with InspectionDetails.
 */
namespace WellaVik.Common
{
    public static class PushNotificationTargets
    {
        public const string NewInspection = "NewInspection";
        public const string InspectionDetails = "InspectionDetails";
        public const string InspectionDetails_Params_InspectionID = "InspectionID";
        public const string InspectionDetails_Params_InspectionRoNumber = "InspectionRoNumber";
        public const string InspectionDetails_Params_ShowServerNotification = "ShowServerNotification";
        /// <summary>
        /// The only values defined for the ShowServerNotification parameter are the strings Yes and
        /// No, not a bool.
        /// </summary>
        public const string InspectionDetails_Params_ShowServerNotification_Yes = "Yes";
        public const string InspectionDetails_Params_ShowServerNotification_No = "No";
    }
}
