/*
 * Records in private shared preferences that a permission's rationale was shown, so a later check
 * can tell when the system stops offering the rationale.
 */
using Android.Content;
using Android.App;

namespace WellaVik.AndroidUI.Helpers
{
    public static class PermissionsHelper
    {
        private const string GeneralPreferencesKey = "GENERIC_PREFERENCES";

        public static bool NeverAskAgainSelected(Activity activity, string permission)
        {
            bool prevShouldShowStatus = GetRationaleDisplayStatus(activity, permission);
            bool currShouldShowStatus = activity.ShouldShowRequestPermissionRationale(permission);
            // True whenever the stored flag and the current rationale state differ, such as stored
            // true and now false.
            return prevShouldShowStatus != currShouldShowStatus;
        }

        public static void SetShouldShowStatus(Context context, string permission)
        {
            var genPrefs = context.GetSharedPreferences(GeneralPreferencesKey, FileCreationMode.Private);
            var editor = genPrefs.Edit();
            // The flag is only ever set to true, and Commit writes it synchronously.
            editor.PutBoolean(permission, true);
            editor.Commit();
        }

        public static bool GetRationaleDisplayStatus(Context context, string permission)
        {
            var genPrefs = context.GetSharedPreferences(GeneralPreferencesKey, FileCreationMode.Private);
            return genPrefs.GetBoolean(permission, false);
        }
    }
}
