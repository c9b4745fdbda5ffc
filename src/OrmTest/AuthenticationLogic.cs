using System;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Common.Ioc;
using WellaVik.WcfClient.Common;

namespace OrmTest
{
	/// <summary>
	/// The device's standing with the server (Pending, Approved, Declined, LoginRequired) and whether
	/// a check or a sign-in is under way.
	/// </summary>
	public static class AuthenticationLogic
	{
		public enum AuthenticationState
		{
			NotStarted,
			Checking,
			Authenticating,
			Completed
		}

		private static AuthenticationState _State;

		public static event EventHandler StateChanged;

		public static AuthenticationState State
		{
			get { return _State; }
		}

		/// <summary>
		/// The device status of the last answer; UnknownDevice until one came.
		/// </summary>
		public static AuthenticationResultStatus AuthenticationResult { get; private set; }

		/// <summary>
		/// Asks the server how it sees this device and the signed-in user, and takes over the shop's
		/// settings. A session it confirms anew starts; a session it no longer knows (LoginRequired)
		/// or a declined device signs the user out. Offline, everything stays as it was.
		/// </summary>
		public static AuthenticationResult Check()
		{
			SetState(AuthenticationState.Checking);
			AuthenticationResult result = null;
			try
			{
				var appInfo = IocHelper.Get<IAppInfo>();
				result = new CM4LibraryMobileClient().Authenticate(new AuthenticationInfo { MobileApplicationVersion = appInfo?.ApplicationVersion });
				if (result != null && result.ErrorCode == MobileApiErrorCode.Success)
				{
					if (result.GlobalSettings != null)
						AppStateLogic.Instance.FileChunkSize = result.GlobalSettings.FileChunkSize;
					AppStateLogic.ApplyRepairShopInfo(result.RepairShopInfo, result.UserPermissions);
					var wasApproved = AuthenticationResult == AuthenticationResultStatus.Approved;
					SetResult(result.Status);
					if (!wasApproved && result.Status == AuthenticationResultStatus.Approved)
						UserLogic.OnSessionStarted();
					if ((result.Status == AuthenticationResultStatus.LoginRequired || result.Status == AuthenticationResultStatus.Declined)
						&& UserLogic.CurrentUser != null)
						UserLogic.LogOut();
				}
				else if (result != null)
				{
					OnErrorCode(result.ErrorCode);
				}
			}
			finally
			{
				SetState(AuthenticationState.Completed);
			}
			return result;
		}

		internal static void SetState(AuthenticationState state)
		{
			if (_State == state)
				return;
			_State = state;
			StateChanged?.Invoke(null, EventArgs.Empty);
		}

		/// <summary>
		/// Takes a device status, also as the signed-in user's last one.
		/// </summary>
		internal static void SetResult(AuthenticationResultStatus status)
		{
			AuthenticationResult = status;
			var user = UserLogic.CurrentUser;
			if (user != null && user.LastAuthStatus != status)
			{
				user.LastAuthStatus = status;
				DbContext.Update(user);
			}
		}

		/// <summary>
		/// The device states that an answer's error code tells.
		/// </summary>
		internal static void OnErrorCode(MobileApiErrorCode errorCode)
		{
			if (errorCode == MobileApiErrorCode.MobileDeviceIsPending)
				SetResult(AuthenticationResultStatus.Pending);
			else if (errorCode == MobileApiErrorCode.MobileDeviceIsDeclined || errorCode == MobileApiErrorCode.MobileDeviceIsInactive)
				SetResult(AuthenticationResultStatus.Declined);
		}
	}
}
