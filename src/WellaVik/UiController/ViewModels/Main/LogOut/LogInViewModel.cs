/*
 * Backs the log-in screen. It holds the account name, email, password and remember-me flag, and
 * offers remembered users as a pick list. Picking a user fills in the credentials, and typing an
 * email that matches a remembered user selects that user. Log-in, password-reset and leave-account
 * requests run on a background thread, then return to the UI thread to update IsLoading and report
 * results through events or the base OnErrorResponse. Typed input is saved and restored across
 * screen recreation through ScreenState.
 */
using System;
using WellaVik.Business;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Main;
using WellaVik.UiController.ViewModels.Main.LogOut.Base;
using WellaVik.UiController.ViewModels.Main.LogOut.ListItems;
using RepairLibrary.DataContract.API.Mobile.New;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.LogOut
{
	public class LogInViewModel : AuthenticationViewModelBase
	{
		#region Fields

		private SavedTeamMemberModel _SelectedTeamMember;
		
		private string _Email;
		private string _Password;
		private bool _IsLoading;
		private string _AccountName;
		private bool _ArentResetPasswordAndLoggedInAccountsMatch;
		private ConstructorArg _ConstructorArg;

		/// <summary>
		/// RememberMe starts on, so credentials are remembered unless the user unticks it.
		/// </summary>
		private bool _RememberMe = true;
		
		#endregion

		#region Constructor
		
		public LogInViewModel(ConstructorArg arg)
		{
			// This flag only feeds IsAccountNameEditable.
			_ArentResetPasswordAndLoggedInAccountsMatch = arg.ArentResetPasswordAndLoggedInAccountsMatch;
			_ConstructorArg = arg;
			
			// The setter runs FindExistingUser here, but the saved-user list is still null, so no
			// selection happens until OnShow.
			Email = _ConstructorArg.Email;
			AccountName = _ConstructorArg.AccountName;
		}
		
		#endregion
		
		#region Events

		public event EventHandler WrongCredentialsReceived;
		private void OnWrongCredentialsReceived()
		{
			var tmp = WrongCredentialsReceived;
			if (tmp != null)
				tmp(this, EventArgs.Empty);
		}

		public event EventHandler<RequestPasswordResetResponseReceivedEventArgs> RequestPasswordResetResponseReceived;
		private void OnPasswordResetRequestResponceReceived(RequestPasswordResetResult res)
		{
			var tmp = RequestPasswordResetResponseReceived;
			if (tmp != null)
				tmp(this, new RequestPasswordResetResponseReceivedEventArgs(res.Status));
		}
		
		#endregion

		#region Methods

		public override void OnShow()
		{
			base.OnShow();


			// A name supplied through ConstructorArg is replaced by the current account name
			// whenever an account is already set.
			if (String.IsNullOrEmpty(AccountName) || UserLogic.IsAccountSet)
				AccountName = AppStateLogic.Instance.CurrentAccountName;
			
			// The list must be loaded before the email lookup, because FindExistingUser returns
			// early while SavedTeamMemberList is null.
			LoadTeamMemberList();
			
			if (!String.IsNullOrEmpty(Email))
				FindExistingUser(Email);
					
		}
		
		private void FindExistingUser(string email)
		{
			if (SavedTeamMemberList == null)
				return;

			// Matching is exact string equality, and no match gives null. The field is written
			// directly, bypassing the SelectedTeamMember setter, so the typed email and password
			// are not overwritten by the match.
			_SelectedTeamMember = SavedTeamMemberList.FirstOrDefault(x => x.DataContract.Email == email);
			
			OnPropertyChanged("SelectedTeamMember");
		}
		
		private void LoadTeamMemberList()
		{
			SavedTeamMemberList = UserLogic.GetRememberedUsers().Select(CreateSavedTeamMemberModel).ToList();
		}

		private SavedTeamMemberModel CreateSavedTeamMemberModel(User user)
		{
			return new SavedTeamMemberModel(user);
		}

		public override void OnSaveScreenState(IModelStateInterop stateInterop)
		{
			base.OnSaveScreenState(stateInterop);

			var screenState = new ScreenState
				{
					Email = Email,
					Password = Password,
					AccountName = AccountName,
					RememberMe = RememberMe
				};

			stateInterop.SaveState(screenState);
		}

		public override void OnRestoreSavedState(IModelStateInterop stateInterop)
		{
			base.OnRestoreSavedState(stateInterop);

			var screenState = stateInterop.ReadSavedState<ScreenState>();

			// A null state means nothing was saved, so the current values are kept. Restoring
			// Email goes through its setter, which re-runs the saved-user lookup.
			if (screenState != null)
			{
				Email = screenState.Email;
				Password = screenState.Password;
				AccountName = screenState.AccountName;
				RememberMe = screenState.RememberMe;
			}
		}
		
		#endregion

		#region Properties
		
		public List<SavedTeamMemberModel> SavedTeamMemberList { get; protected set; }
		
		public SavedTeamMemberModel SelectedTeamMember
		{
			get { return _SelectedTeamMember; }
			set
			{
				// The comparison is by reference, so reselecting the same item does nothing.
				if (_SelectedTeamMember == value)
					return;

				if (_SelectedTeamMember != null)
					_SelectedTeamMember.IsSelected = false;

				_SelectedTeamMember = value;

				if (_SelectedTeamMember != null)
				{
					_SelectedTeamMember.IsSelected = true;
					
					// Backing fields are written directly so the Email setter's lookup does not
					// run again and reselect. Notifications are raised by hand below instead.
					_Email = _SelectedTeamMember.DataContract.Email;
					_Password = _SelectedTeamMember.DataContract.SavedPassword;
				}
				else
				{
					// Clearing the selection also empties the credentials, so IsReady becomes
					// false.
					_Email = "";
					_Password = "";
				}

				OnPropertyChanged("Email");
				OnPropertyChanged("Password");
				OnPropertyChanged("SelectedTeamMember");
				OnPropertyChanged("IsReady");
			}
		}
		
		public string Email
		{
			get { return _Email; }
			set
			{
				if (_Email == value)
					return;
				
				_Email = value;
					
				FindExistingUser(value);

				OnPropertyChanged("Email");
				OnPropertyChanged("IsReady");
			}
		}

		public string Password
		{
			get { return _Password; }
			set
			{
				if (_Password == value)
					return;

				_Password = value;
				OnPropertyChanged("Password");
				OnPropertyChanged("IsReady");
			}
		}

		public bool IsLoading
		{
			get { return _IsLoading; }
			private set
			{
				if (_IsLoading == value)
					return;

				_IsLoading = value;
				OnPropertyChanged("IsLoading");
			}
		}

		public bool IsReady
		{
			// All three fields must be non-empty. For example, account "x", email "a@b" and
			// password "" gives false, and LogIn would throw.
			get { return !String.IsNullOrEmpty(AccountName) && !String.IsNullOrEmpty(Email) && !String.IsNullOrEmpty(Password); }
		}

		public bool IsAccountSet
		{
			get { return UserLogic.IsAccountSet; }
		}

		public bool IsAccountNameEditable
		{
			// The name can be edited when no account is set, or when the constructor said the
			// reset-password and logged-in accounts differ.
			get { return !IsAccountSet || _ArentResetPasswordAndLoggedInAccountsMatch; }
		}
		
		public bool ArentAccountsMatch
		{
			// This is true only when an account is set and the typed name differs from it. It
			// stays false when no account is set.
			get { return UserLogic.IsAccountSet && AccountName != AppStateLogic.Instance.CurrentAccountName; }
		}

		public string AccountName
		{
			get { return _AccountName; }
			set
			{
				if (_AccountName == value)
					return;

				_AccountName = value;
				OnPropertyChanged("AccountName");
				OnPropertyChanged("IsReady");
			}
		}
		
		public bool RememberMe {
			get { return _RememberMe; }
			set
			{
				if (_RememberMe == value)
					return;

				_RememberMe = value;
				OnPropertyChanged("RememberMe");
			}
		}
		
		#endregion

		#region Methods

		public void LogIn(bool shouldLeaveAccountBeforeLogin = false)
		{
			// A repeated call while a request is running is ignored silently, unlike the other
			// request methods, which throw.
			if (IsLoading)
				return;

			if (!IsReady)
				throw new InvalidOperationException("IsReady == false");

			IsLoading = true;

			RunOnBackgroundThread(() =>
				{
					// The current account is left first when requested, so the log-in that follows
					// runs without an active account.
					if (shouldLeaveAccountBeforeLogin)
						UserLogic.LeaveCurrentAccount();
					
					AuthenticateUserResult res = UserLogic.LogIn(
						SelectedTeamMember?.DataContract,
						Email,
						Password,
						AccountName,
						RememberMe);

					RunOnUiThread(() =>
						{
							IsLoading = false;
							
							// Status is only examined once the API call itself succeeded.
							// Transport and API errors go to the shared handler instead.
							if (res == null || res.ErrorCode != MobileApiErrorCode.Successful)
							{
								OnErrorResponse(res);
								return;
							}

							switch (res.Status)
							{
								case AuthenticateUserStatus.Successful:
									Close();
									break;
								case AuthenticateUserStatus.WrongCredentials:
									OnWrongCredentialsReceived();
									break;
								// Any status other than the two handled ones throws on the UI
								// thread.
								default:
									throw new ArgumentOutOfRangeException("Status");
							}
						}, "LogIn");
				}, "LogIn");
		}

		public void RequestPasswordReset(string email, string accountName)
		{
			if (IsLoading)
				throw new InvalidOperationException("Already loading");

			// An empty string also throws ArgumentNullException. accountName is not checked.
			if (String.IsNullOrEmpty(email))
				throw new ArgumentNullException("email");

			IsLoading = true;

			RunOnBackgroundThread(() =>
				{
					RequestPasswordResetResult res = UserLogic.RequestPasswordReset(email, accountName);

					RunOnUiThread(() =>
						{
							IsLoading = false;

							if (res == null || res.ErrorCode != MobileApiErrorCode.Successful)
							{
								OnErrorResponse(res);
								return;
							}

							switch (res.Status)
							{
								// Both outcomes raise the same event, and the status carried in
								// the args lets subscribers tell them apart.
								case RequestPasswordResetStatus.SentSuccessfully:
								case RequestPasswordResetStatus.EmailNotFound:
									OnPasswordResetRequestResponceReceived(res);
									break;
								default:
									throw new ArgumentOutOfRangeException("Status");
							}
						}, "RequestPasswordReset");
				}, "RequestPasswordReset");
		}

		public void LeaveCurrentAccount()
		{
			if (IsLoading)
				throw new InvalidOperationException("Already loading");

			IsLoading = true;

			RunOnBackgroundThread(() =>
				{
					// The user is logged out before the account is left, and both finish before
					// the UI is updated.
					UserLogic.LogOut();
					UserLogic.LeaveCurrentAccount();

					RunOnUiThread(() =>
						{
							IsLoading = false;
							OnLeavedFromCurrentAccount();
						}, "LeaveCurrentAccount");
				}, "LeaveCurrentAccount");
		}

		public void Close()
		{
			// The main view is switched to the Home tab before this view closes.
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Home;
			View.Close(true);
		}

		private void OnLeavedFromCurrentAccount()
		{
			// IsAccountNameEditable reads UserLogic.IsAccountSet, which raises no notification of
			// its own, so the change is announced here.
			OnPropertyChanged("IsAccountNameEditable");
			Email = null;
			Password = null;
		}
		
		#endregion
		
		#region ConstructorArg
		
		/// <summary>
		/// The DataContract attributes let this argument be serialized when the view is created.
		/// </summary>
		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public bool ArentResetPasswordAndLoggedInAccountsMatch { get; set; }
			[DataMember]
			public string Email { get; set; }
			[DataMember]
			public string AccountName { get; set; }
			
		}
		
		#endregion

		#region ScreenState
		
		/// <summary>
		/// Holds the typed input persisted by OnSaveScreenState, including the password.
		/// </summary>
		[DataContract]
		private class ScreenState
		{
			[DataMember] public string Email { get; set; }
			[DataMember] public string Password { get; set; }
			[DataMember] public bool RememberMe { get; set; }
			[DataMember] public string AccountName { get; set; }
		}
		
		#endregion
	}

	/// <summary>
	/// Carries the password-reset outcome to subscribers of RequestPasswordResetResponseReceived.
	/// </summary>
	public class RequestPasswordResetResponseReceivedEventArgs : EventArgs
	{
		public RequestPasswordResetResponseReceivedEventArgs(RequestPasswordResetStatus status)
		{
			Status = status;
		}

		public RequestPasswordResetStatus Status { get; private set; }
	}
}
