/*
 * Launches an Android activity of the given type from another activity. It builds the intent with
 * ClearTop, an optional caller callback and optional model arguments, then starts it either
 * plainly or for a result.
 */
using System;
using Android.App;
using Android.Content;
using WellaVik.AndroidUI.Interop;
using WellaVik.Common.Helpers;

namespace WellaVik.AndroidUI.Helpers
{
    public static class ActivityHelper
    {
        public static void ShowActivity<TActivity>(Activity activity, Action<Intent> initIntentAction, object args = null, bool forResult = false, bool allowMultiple = false, int requestCode = 0) where TActivity : Activity
        {
            try
            {
                Intent intent;

                intent = new Intent(activity, typeof(TActivity));

                ActivityFlags intentFlags = intent.Flags;

                // ClearTop is added before initIntentAction runs, so the callback receives an
                // intent that already carries it.
                intent.AddFlags(ActivityFlags.ClearTop);

                if (initIntentAction != null)
                    initIntentAction(intent);

                // Arguments are attached only when non-null.
                if (args != null)
                    intent.SetModelCreationArgToIntent(args);

                if (forResult)
                    activity.StartActivityForResult(intent, requestCode);
                else
                    activity.StartActivity(intent);
            }

            catch (Exception ex)
            {
                // Every call parameter is recorded in the exception's Data as a string, with NULL
                // for missing references, before the error is logged and rethrown unchanged.
                ex.Data["TActivity"] = typeof(TActivity).ToString();
                ex.Data["Action<Intent>"] = initIntentAction != null ? initIntentAction.ToString() : "NULL";
                ex.Data["args"] = args != null ? args.ToString() : "NULL";
                ex.Data["forResult"] = forResult.ToString();
                ex.Data["allowMultiple"] = allowMultiple.ToString();
                ex.Data["requestCode"] = requestCode.ToString();

                LogHelper.Error("WindowHelper.ShowActivity failed");
                throw;
            }
        }
    }
}
