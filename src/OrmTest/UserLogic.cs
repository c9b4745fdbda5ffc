using System;
using System.Collections.Generic;
using System.Linq;
using RepairLibrary.DataContract.API.Mobile.New;
using SQLite;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Events;
using WellaVik.Business.Logic;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands.Push;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.DataContract.Api.New;
using WellaVik.Infrastructure.Messaging;
using WellaVik.WcfClient.Common;

namespace OrmTest
{
	/// <summary>
	/// Sign-in and sign-out of the shop's users on this device. The users stored belong to the
	/// current account (repair shop); those who chose "remember me" keep their password.
	/// </summary>
	public static class UserLogic
	{
		private static readonly object _Locker = new object();
		private static readonly SqliteRepository<User> _Users = new SqliteRepository<User>();
		private static User _CurrentUser;
		private static SQLiteConnection _LoadedFrom;

		/// <summary>
		/// The signed-in user; null until one signs in.
		/// </summary>
		public static User CurrentUser
		{
			get
			{
				lock (_Locker)
				{
					var db = DbContext.DB;
					if (db != null && _LoadedFrom != db)
					{
						lock (DbContext.Locker)
						{
							_CurrentUser = db.Table<User>().Where(x => x.IsLoggedIn).FirstOrDefault();
						}
						_LoadedFrom = db;
					}
					return db == null ? null : _CurrentUser;
				}
			}
			private set
			{
				lock (_Locker)
				{
					_CurrentUser = value;
					_LoadedFrom = DbContext.DB;
				}
				UserSettingsLogic.OnUserChanged();
			}
		}

		/// <summary>
		/// Local id of the signed-in user; 0 when nobody is signed in.
		/// </summary>
		public static int CurrentUserId { get { return CurrentUser?.Id ?? 0; } }

		public static bool IsAccountSet
		{
			get { return !string.IsNullOrEmpty(AppStateLogic.Instance?.CurrentAccountName); }
		}

		public static IList<User> GetRememberedUsers()
		{
			return _Users.GetAll().Where(x => !string.IsNullOrEmpty(x.SavedPassword)).OrderBy(x => x.Name ?? x.Email).ToList();
		}

		/// <summary>
		/// Signs in with the account (repair shop) name, e-mail and password. On success the user is
		/// stored (with the password when remembered) and becomes the current one; signing into
		/// another account first leaves the current one. Null when the server can't be asked.
		/// </summary>
		public static AuthenticateUserResult LogIn(User selectedUser, string email, string password, string accountName, bool rememberMe)
		{
			var appInfo = IocHelper.Get<IAppInfo>();
			var client = new CM4LibraryMobileClient();
			AuthenticateUserResult result = null;
			AuthenticationLogic.SetState(AuthenticationLogic.AuthenticationState.Authenticating);
			try
			{
				result = client.AuthenticateUser(new AuthenticateUserInfo
				{
					UserName = email,
					Password = password,
					RepairShopName = accountName,
					MobileApplicationVersion = appInfo?.ApplicationVersion,
					MobileDeviceType = appInfo?.DeviceType ?? default
				});
				if (result == null || result.ErrorCode != MobileApiErrorCode.Success)
				{
					AuthenticationLogic.OnErrorCode(result?.ErrorCode ?? MobileApiErrorCode.NoInternetConnection);
					return result;
				}
				if (result.Status != AuthenticateUserStatus.Success)
					return result;

				if (IsAccountSet && !string.Equals(AppStateLogic.Instance.CurrentAccountName, accountName, StringComparison.OrdinalIgnoreCase))
					LeaveCurrentAccount();

				var isFirstLogin = false;
				var user = DbContext.RunDbOperation(() =>
				{
					var users = _Users.GetAll();
					foreach (var other in users.Where(x => x.IsLoggedIn))
					{
						other.IsLoggedIn = false;
						_Users.Save(other);
					}
					var found = users.FirstOrDefault(x => x.ServerUserId == result.UserId) ?? new User { ServerUserId = result.UserId };
					isFirstLogin = found.Id == 0;
					found.Email = email;
					found.Name = result.DisplayName;
					found.JobTitle = result.JobTitle;
					found.SavedPassword = rememberMe ? password : null;
					found.InternalAuthKey = result.InternalAuthKey;
					found.LastAuthStatus = AuthenticationResultStatus.Approved;
					found.IsLoggedIn = true;
					_Users.Save(found);
					return found;
				});
				CurrentUser = user;

				var state = AppStateLogic.Instance;
				state.CurrentAccountName = accountName;
				state.AllowSeeAppointments = result.AllowSeeAppointments;
				AppStateLogic.Save();
				AuthenticationLogic.SetResult(AuthenticationResultStatus.Approved);

				var shop = client.GetRepairShopInfo();
				if (shop != null && shop.ErrorCode == MobileApiErrorCode.Success)
					AppStateLogic.ApplyRepairShopInfo(shop.RepairShopInfo, shop.UserPermissions);
				TeamMemberLogic.RefreshFromServer();
				PushNotificationsLogic.SetDevicePushNotificationKeyIfNeeded();

				var bus = IocHelper.Get<IMessageBus>();
				bus?.Publish(new LoggedInEvent());
				bus?.Run(isFirstLogin ? (CommandBase)new OnFirstLoginDataRefreshCommand() : new OnLoginDataRefreshCommand());
				OnSessionStarted();
				return result;
			}
			finally
			{
				AuthenticationLogic.SetState(AuthenticationLogic.AuthenticationState.Completed);
			}
		}

		/// <summary>
		/// A signed-in user's session begins (sign-in, or the server confirming the session at start):
		/// the device's push key is refreshed.
		/// </summary>
		internal static void OnSessionStarted()
		{
			var bus = IocHelper.Get<IMessageBus>();
			bus?.Publish(new SessionStartedEvent());
			bus?.Run(new RefreshPushKeyCommand());
		}

		/// <summary>
		/// Signs the current user out (the device's push key is removed first); remembered users stay.
		/// </summary>
		public static void LogOut()
		{
			var user = CurrentUser;
			if (user == null)
				return;

			var bus = IocHelper.Get<IMessageBus>();
			bus?.Run(new RemovePushKeyCommand());

			if (AuthenticationLogic.AuthenticationResult == AuthenticationResultStatus.Approved)
				AuthenticationLogic.SetResult(AuthenticationResultStatus.LoginRequired);
			user.IsLoggedIn = false;
			user.InternalAuthKey = null;
			_Users.Save(user);
			CurrentUser = null;

			bus?.Publish(new LoggedOutEvent());
		}

		/// <summary>
		/// Forgets the account: its users (remembered ones too) and team members; signs out first.
		/// </summary>
		public static void LeaveCurrentAccount()
		{
			LogOut();
			DbContext.RunDbOperation(() =>
			{
				DbContext.DeleteAll<User>();
				DbContext.DeleteAll<TeamMember>();
			});
			var state = AppStateLogic.Instance;
			state.CurrentAccountName = null;
			AppStateLogic.Save();
		}

		/// <summary>
		/// Reloads the current user's data from the server; a session the server no longer accepts
		/// signs the user out.
		/// </summary>
		public static void RefreshFromServer()
		{
			var user = CurrentUser;
			if (user == null)
				return;

			var result = new CM4LibraryMobileClient().GetUserData(new UserDataInfo { UserId = user.ServerUserId, InternalAuthKey = user.InternalAuthKey });
			if (result == null || result.ErrorCode != MobileApiErrorCode.Success)
				return;

			if (result.Status == UserDataStatus.AuthenticationFailed)
			{
				LogOut();
				return;
			}

			user.Name = result.DisplayName;
			user.JobTitle = result.JobTitle;
			_Users.Save(user);
			AppStateLogic.Instance.AllowSeeAppointments = result.AllowSeeAppointments;
			AppStateLogic.Save();
		}

		public static RequestPasswordResetResult RequestPasswordReset(string email, string accountName)
		{
			var appInfo = IocHelper.Get<IAppInfo>();
			return new CM4LibraryMobileClient().RequestPasswordReset(new RequestPasswordResetInfo
			{
				EmailAddress = email,
				RepairShopName = accountName,
				LanguageCode = appInfo?.LanguageCode,
				MobileApplicationVersion = appInfo?.ApplicationVersion,
				MobileDeviceType = appInfo?.DeviceType ?? default
			});
		}
	}
}
