/*
 * Saves a new push-notification device key to app state and sends it to the server once
 * authentication has succeeded. A static flag marks a send as pending, so a later call to
 * SetDevicePushNotificationKeyIfNeeded can deliver a key saved before login.
 */
namespace WellaVik.Business.Logic
{
    #region


    using OrmTest;

    #endregion

    public static class PushNotificationsLogic
    {
        private static bool _IsSendingScheduled;

        public static void SetDeviceKey(string key)
        {
            // An empty key, or one equal to the saved key, is ignored, so an unchanged key never
            // triggers a send.
            if (string.IsNullOrEmpty(key) || key == AppStateLogic.Instance.PushNotificationsDeviceKey)
            {
                return;
            }

            AppStateLogic.Instance.PushNotificationsDeviceKey = key;
            AppStateLogic.Save();
            _IsSendingScheduled = true;
            SetDevicePushNotificationKeyIfNeeded();
        }

        internal static void SetDevicePushNotificationKeyIfNeeded()
        {
            if (AuthenticationLogic.AuthenticationResult == RepairLibrary.DataContract.API.Mobile.New.AuthenticationResultStatus.Success
                && !string.IsNullOrEmpty(AppStateLogic.Instance.PushNotificationsDeviceKey)
                && _IsSendingScheduled)
            {
                new CM4LibraryMobileClient().SetDevicePushNotificationKey(AppStateLogic.Instance.PushNotificationsDeviceKey);
                // Cleared only after the call returns; if it throws, the flag stays set and a
                // later call retries.
                _IsSendingScheduled = false;
            }
        }
    }
}
