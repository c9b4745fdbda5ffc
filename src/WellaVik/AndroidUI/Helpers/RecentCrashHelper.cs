/*
 * Reports a previous crash by sending its log through RecentCrashHelperLogic. Only when the upload
 * returns OK is a crash dialog shown on the UI thread; any other error code, or a null result, is
 * logged as a warning. SetUserLeft passes straight through to the same logic class to record
 * whether the app closed successfully.
 */
using System.Diagnostics.CodeAnalysis;
using WellaVik.AndroidUI.Interop;
using WellaVik.Business.Common.Logic.Other;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using OrmTest;

namespace WellaVik.AndroidUI.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class RecentCrashHelper
    {
        private static bool _IsHandled = false;
        public static void HandleRecentCrash()
        {
            RepairLibrary.DataContract.API.Mobile.New.MobileApiResult appResult = RecentCrashHelperLogic.SendLog();
            if (appResult != null)
            {

                if (appResult.ErrorCode == RepairLibrary.DataContract.API.Mobile.New.MobileApiErrorCode.OK)
                {
                    // The dialog is posted to the UI thread. Inside the callback the current
                    // activity is preferred, falling back to the app context when it is null.
                    IocHelper.Get<Common.Interfaces.IBackgroundThreadRunner>().RunOnUiThread(() =>
                    {
                        AppImplementation appImplementation = (AppImplementation)IocHelper.Get<IApp>();
                        DialogInterop.ShowDialog(appImplementation.CurrentActivity ?? appImplementation.Context,
                           CmMessages.Crash.RecentCrashHeader,
                          CmMessages.Crash.RecentCrashBody,
                            null, null, null, "OK");
                    }, "HandleRecentCrash");

                }
                else
                {
                    LogHelper.Warn("Failed to send crash log.UploadResult.ErrorCode: {0}", appResult.ErrorCode);
                }
            }
            else
            {
                LogHelper.Warn("Failed to send crash log: UploadResult is null.");
            }
        }

        public static void SetUserLeft(bool appClosedSuccessfully, string commentForLog = null)
        {
            RecentCrashHelperLogic.SetUserLeft(appClosedSuccessfully, commentForLog);
        }
    }
}
