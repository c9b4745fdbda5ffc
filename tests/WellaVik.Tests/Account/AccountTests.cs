/*
 * Tests of the account flow run against the shared server fixture: device approval states, signing
 * in and out, which users are remembered, password reset requests, and keeping the server version.
 * xUnit builds a new instance for each test, so each test gets a new temporary data root and its
 * own message bus, registered in the IoC container together with an inline runner. Through that
 * runner all UI-thread, background and delayed work runs at once on the test thread, and each
 * logged-out event is recorded in _Messages. Each test sets the fixture's device id before calling
 * the static logic classes.
 */
using System.Runtime.CompilerServices;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.ApplicationState.CommandStack.Messages.Events;
using WellaVik.Business.Synchronization.CommandStack.Handlers;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Common.Logging;
using WellaVik.DataContract.Api.LogIn;
using WellaVik.DataContract.WebApi.Version;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Server;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Main.LogOut;
using Xunit;

namespace WellaVik.Tests.Account
{
	public class AccountTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// The account name and one user's credentials; the same password is later compared with
		/// that user's saved password.
		/// </summary>
		private const string Shop = "Taller Demo Norte", Ana = "ana.torres@taller-demo.example", AnaPassword = "Recepcion#2026";
		private readonly ServerFixture _Server;
		private readonly string _Root = Path.Combine(Path.GetTempPath(), "wellavik-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Filled by Inline.Handle with each LoggedOutEvent published on the bus.
		/// </summary>
		private readonly List<object> _Messages = new List<object>();

		/// <summary>
		/// Puts data and media directories under Root; gives null for every new photo, video and
		/// audio file name, and cleaning does nothing.
		/// </summary>
		private class Directories : IDirectoryProvider
		{
			public string Root;
			public string GetDataRootDirectory() => Path.Combine(Root, "data");
			public string GetMediaRootDirectory() => Path.Combine(Root, "media");
			public string GetNewPhotoFileName() => null;
			public string GetNewVideoFileName() => null;
			public string GetNewAudioFileName() => null;
			public void CleanTemporaryDirectory() { }
		}

		/// <summary>
		/// Runs every action on the calling thread before returning, and ExecuteAfterDelay ignores
		/// the delay, so the logic under test is done before the next assert. It also serves as the
		/// log-in view, whose refresh and close do nothing. Handle needs Messages to be set first.
		/// </summary>
		private class Inline : IBackgroundThreadRunner, IView, IHandleMessage<LoggedOutEvent>
		{
			public List<object> Messages;
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) => action();
			public void RefreshScreen() { }
			public void Close(bool goToMainScreen = false) { }
			public void Handle(LoggedOutEvent msg) => Messages.Add(msg);
		}

		/// <summary>
		/// Calls the action directly and catches nothing, whatever the behaviour and log arguments
		/// say, so an exception reaches the test.
		/// </summary>
		private class DirectRunner : ISafeRunner
		{
			public Task RunSafelly<TArg>(Func<TArg, Task> action, TArg arg, string logMessage = null, LogLevel defaultLogLevel = LogLevel.Info,
				LogLevel exceptionLogLevel = LogLevel.Error, string tags = null, [CallerMemberName] string target = null,
				SafeRunBehaviour behaviour = SafeRunBehaviour.LogException) => action(arg);

			public Task<TRes> RunSafelly<TArg, TRes>(Func<TArg, Task<TRes>> action, TArg arg, string logMessage = null, LogLevel defaultLogLevel = LogLevel.Info,
				LogLevel exceptionLogLevel = LogLevel.Error, string tags = null, [CallerMemberName] string target = null,
				SafeRunBehaviour behaviour = SafeRunBehaviour.LogException, Func<TArg, Exception, TRes> errorResultFunc = null) => action(arg);
		}

		/// <summary>
		/// Answers whatever Answer holds at the time of the call, so a test can change the answer
		/// between two calls.
		/// </summary>
		private class Version : IVersionWebService
		{
			public string Answer;
			public Task<string> GetVersion() => Task.FromResult(Answer);
		}

		private readonly Inline _Inline;

		public AccountTests(ServerFixture server)
		{
			_Server = server;
			_Server.AppInfo.DeviceId = "demo-device-0001";
			DbContext.Initialize(new Directories { Root = _Root });
			// Messages is set before the bus is subscribed and can deliver a LoggedOutEvent to
			// Handle.
			_Inline = new Inline { Messages = _Messages };
			var bus = new MessageBus();
			bus.Subscribe(_Inline);
			IocHelper.RegisterInstance<IMessageBus>(bus);
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(_Inline);
		}

		private LogInViewModel ShowLogIn()
		{
			var model = (LogInViewModel)IocHelper.Get(typeof(LogInViewModel), new LogInViewModel.ConstructorArg());
			model.View = _Inline;
			model.OnShow();
			model.AccountName = Shop;
			return model;
		}

		[Fact]
		public void DeviceStates_PendingDeclinedAndLoginRequiredUntilSignedIn()
		{
			// For the pending and the declined device, the check, a refused log-in attempt and the
			// stored AuthenticationResult must all agree. The log-in therefore leaves the stored
			// status as the check set it.
			foreach (var (device, status, code) in new[] { ("tablet-pending-02", AuthenticationResultStatus.Pending, MobileApiErrorCode.MobileDeviceIsPending),
				("tablet-declined-03", AuthenticationResultStatus.Declined, MobileApiErrorCode.MobileDeviceIsDeclined) })
			{
				_Server.AppInfo.DeviceId = device;
				Assert.Equal(status, AuthenticationLogic.Check().Status);
				Assert.Equal(code, UserLogic.LogIn(null, Ana, AnaPassword, Shop, true).ErrorCode);
				Assert.Equal(status, AuthenticationLogic.AuthenticationResult);
			}

			// A new random id is a device the server has never seen; a successful log-in then
			// turns the next check into Approved.
			_Server.AppInfo.DeviceId = "new-tablet-" + Guid.NewGuid().ToString("N");
			Assert.Equal(AuthenticationResultStatus.UnknownDevice, AuthenticationLogic.Check().Status);
			Assert.Equal(AuthenticateUserStatus.Success, UserLogic.LogIn(null, Ana, AnaPassword, Shop, true).Status);
			Assert.Equal(AuthenticationResultStatus.Approved, AuthenticationLogic.Check().Status);

			// After logging out, the check asks for a log-in again and the state ends Completed.
			// The LoggedOutEvent reaches _Messages only through the bus subscription made in the
			// constructor.
			UserLogic.LogOut();
			Assert.Equal(AuthenticationResultStatus.LoginRequired, AuthenticationLogic.Check().Status);
			Assert.Equal(AuthenticationLogic.AuthenticationState.Completed, AuthenticationLogic.State);
			Assert.Contains(_Messages, m => m is LoggedOutEvent);
		}

		[Fact]
		public void OnlyUsersWhoAskedAreRemembered_LeavingTheAccountForgetsThem()
		{
			// Only the first log-in asks to be remembered (last argument true). The current user
			// is still the one who signed in last.
			UserLogic.LogIn(null, Ana, AnaPassword, Shop, true);
			UserLogic.LogIn(null, "luis.gomez@taller-demo.example", "Mecanico#2026", Shop, false);

			var remembered = Assert.Single(UserLogic.GetRememberedUsers());
			Assert.Equal(AnaPassword, remembered.SavedPassword);
			Assert.Equal("Luis Gómez", UserLogic.CurrentUser.Name);
			// The log-in screen lists the remembered user by display name.
			Assert.Equal("Ana Torres", Assert.Single(ShowLogIn().SavedTeamMemberList).Caption);

			UserLogic.LeaveCurrentAccount();
			Assert.False(UserLogic.IsAccountSet);
			Assert.Null(UserLogic.CurrentUser);
			Assert.Empty(UserLogic.GetRememberedUsers());
		}

		[Fact]
		public void PasswordResetIsRequestedForKnownEmailsOnly()
		{
			// A known email is sent a reset, an unknown email in the same account is reported as
			// not found, and the known email under another account name gives RepairShopIsInvalid.
			Assert.Equal(RequestPasswordResetStatus.SentSuccessfully, UserLogic.RequestPasswordReset(Ana, Shop).Status);
			Assert.Equal(RequestPasswordResetStatus.EmailNotFound, UserLogic.RequestPasswordReset("nobody@example.com", Shop).Status);
			Assert.Equal(MobileApiErrorCode.RepairShopIsInvalid, UserLogic.RequestPasswordReset(Ana, "Otro Taller").ErrorCode);
		}

		[Fact]
		public void ServerVersionIsKeptWhenTheServerAnswersNothing()
		{
			var version = new Version { Answer = "3.4.0" };
			// The first call stores "3.4.0"; the second call's null answer must not replace it.
			IHandleMessage<SyncCmosVersionCommand> handler = new SyncCmosVersionCommandHandler(version, new DirectRunner());
			handler.Handle(new SyncCmosVersionCommand());
			version.Answer = null;
			handler.Handle(new SyncCmosVersionCommand());

			Assert.Equal("3.4.0", AppStateLogic.Instance.VersionString);
		}
	}
}
