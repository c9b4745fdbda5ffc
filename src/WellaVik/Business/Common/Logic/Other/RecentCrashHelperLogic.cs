using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Ioc;
using WellaVik.WcfClient.Common;

namespace WellaVik.Business.Common.Logic.Other
{
	/// <summary>
	/// Notes whether the app ran or closed properly, and sends the log to the shop's internal
	/// contacts when the last run did not close (a crash).
	/// </summary>
	public static class RecentCrashHelperLogic
	{
		/// <summary>
		/// The server's answer; null when the last run closed properly (nothing to send).
		/// </summary>
		public static MobileApiResult SendLog()
		{
			if (!AppStateLogic.Instance.IsSessionRunning)
				return null;

			return new CM4LibraryMobileClient().ContactUs(new ContactUsInfo
			{
				UserEmail = UserLogic.CurrentUser?.Email,
				DeviceType = IocHelper.Get<IAppInfo>()?.DeviceType ?? default,
				Message = CmMessages.Crash.RecentCrashHeader,
				Log = UserFeedbackLogic.GetLogForSend(),
				SendOnlyToInternalContacts = true
			});
		}

		public static void SetUserLeft(bool closedOk, string comment)
		{
			LogHelper.Info("App {0}: {1}", closedOk ? "closed" : "running", comment);
			AppStateLogic.Instance.IsSessionRunning = !closedOk;
			AppStateLogic.Save();
		}
	}
}
