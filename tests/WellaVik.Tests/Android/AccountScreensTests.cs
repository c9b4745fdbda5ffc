/*
 * Drives sign-in, the session check, the inactive-shop answer, the contact form, help and push
 * through the host activity's screens, against the shared server fixture. The constructor restarts
 * the application on the fixture's server, signs out and puts the shared main model on Home, so
 * each test begins signed out on the Home tab. Each test then calls Start for a new host, acts
 * with Tap and Type on the top screen, waits with Until for background results, and ends with
 * Close. Two tests read the server's seed by reflection to change server-side state that the app
 * cannot change itself.
 */
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using OrmTest;
using PushSharp.Client;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Interop.GCM;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Help;
using WellaVik.AndroidUI.Views.Main;
using WellaVik.AndroidUI.Views.Main.LogOut;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Stubs.Mail;
using WellaVik.Stubs.Server;
using WellaVik.Tests.Server;
using WellaVik.UiController;
using WellaVik.UiController.Models.Main;
using WellaVik.UiController.ViewModels;
using WellaVik.WcfClient.Common;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The account jobs through their screens, on the app started as the host starts it, against the tests' server.
	/// </summary>
	public class AccountScreensTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// The seeded account's shop, email and password; the sign-in tests expect these to succeed
		/// against the fixture's server.
		/// </summary>
		private const string Shop = "Taller Demo Norte", Ana = "ana.torres@taller-demo.example", AnaPassword = "Recepcion#2026";
		private readonly ServerFixture _Server;

		public AccountScreensTests(ServerFixture server)
		{
			_Server = server;
			// Restarting gives each test new empty files and a repeated initialization; LogOut
			// then clears any user an earlier test left signed in.
			StartApplication(_Server.AppInfo.BaseApiUrl);
			UserLogic.LogOut();
			// The main model comes from the container and is shared across hosts and tests, so its
			// tab is reset here.
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Home;
		}

		/// <summary>
		/// Searches only the top screen of the host's stack, so views of screens beneath it are not
		/// found; returns null when the top screen has no view with the id.
		/// </summary>
		private static T Shown<T>(HostActivity host, int id) where T : View
		{
			return host.ScreenStack.CurrentScreen.FindViewById<T>(id);
		}

		private static void Type(HostActivity host, int id, string text)
		{
			Shown<EditText>(host, id).Text = text;
		}

		/// <summary>
		/// True only while the message panel shows exactly this string resource: the label must
		/// exist, its grandparent panel must be visible, and its text must equal the resource's
		/// text. A hidden panel still holding an old message gives false.
		/// </summary>
		private static bool IsTold(HostActivity host, int messageId)
		{
			var message = Shown<TextView>(host, Resource.Id.lblMessage);
			return message != null && ((View)message.Parent.Parent).Visibility == ViewStates.Visible && message.Text == host.Resources.GetString(messageId);
		}

		[Fact]
		public void SignedOutHomeLeadsToSignIn_WrongPasswordIsTold_SeededUserReachesTheTabHost()
		{
			var host = Start();
			Tap(Shown<Button>(host, Resource.Id.btnSignIn));
			Assert.IsType<LogInView>(host.ScreenStack.CurrentScreen);
			Type(host, Resource.Id.etAccountName, Shop);
			Type(host, Resource.Id.etEmail, Ana);
			Type(host, Resource.Id.etPassword, "nope");
			Tap(Shown<Button>(host, Resource.Id.btnLogIn));
			// The wrong-credentials answer arrives from background work, so the test waits for the
			// panel; tapping btnSuccess closes it and leaves the filled form for the retry.
			Until(() => IsTold(host, Resource.String.log_in_wrong_credentials));
			Tap(Shown<Button>(host, Resource.Id.btnSuccess));

			// Only the password is retyped, because the shop and email fields keep their text on
			// the same sign-in screen.
			Type(host, Resource.Id.etPassword, AnaPassword);
			Tap(Shown<Button>(host, Resource.Id.btnLogIn));
			Until(() => host.ScreenStack.CurrentScreen is MainViewNew);
			// Compares the user's name, the account name and the UseKbaField flag as one tuple, so
			// a failure shows all three values.
			Assert.Equal(("Ana Torres", Shop, true), (UserLogic.CurrentUser.Name, AppStateLogic.Instance.CurrentAccountName, AppStateLogic.Instance.UseKbaField));
			// Team members arrive by a sync after sign-in, so the test waits until the seeded
			// member is listed.
			Until(() => TeamMemberLogic.GetSortedByFullName().Any(t => t.FullName == "Luis Gómez"));
			// Once signed in, Home no longer shows the panel that holds the sign-in button.
			Assert.NotEqual(ViewStates.Visible, ((View)Shown<Button>(host, Resource.Id.btnSignIn).Parent.Parent).Visibility);
			Close(host);
		}

		[Fact]
		public void SessionTheServerNoLongerKnows_TheCheckSignsOutAndHomeLeadsToSignInAtOnce()
		{
			// Signed in before the host starts, so Home opens in its signed-in layout, which the
			// appointment view marks.
			UserLogic.LogIn(null, Ana, AnaPassword, Shop, false);
			var host = Start();
			Until(() => Shown<View>(host, Resource.Id.llAppointment) != null);

			((Seed)typeof(ServerState).GetField("_seed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Server.State)).Devices.Single(d => d.Id == AppStateLogic.Instance.DeviceId).SignedInUserIds.Clear();
			// Runs the session check at once; it signs the user out, and Home shows its sign-in
			// panel without a restart.
			AuthenticationLogic.Check();
			Until(() => Shown<Button>(host, Resource.Id.btnSignIn) is Button signIn && ((View)signIn.Parent.Parent).Visibility == ViewStates.Visible);
			Assert.Null(UserLogic.CurrentUser);
			Close(host);
		}

		[Fact]
		public void InactiveShopAnswerShowsItsScreen_SupportGetsAnEmail()
		{
			// The seed's shop object is changed in place, so its IsInactive flag decides the
			// server's next sign-in answer.
			var shop = ((Seed)typeof(ServerState).GetField("_seed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Server.State)).Shop;
			var outbox = ((OutboxMailSender)IocHelper.Get<IMailSender>()).OutboxDirectory;
			// Counts the outbox files beforehand so the final assertion checks exactly one new
			// email; a missing directory counts as zero.
			var sent = Directory.Exists(outbox) ? Directory.GetFiles(outbox).Length : 0;
			var host = Start();
			shop.IsInactive = true;
			// The finally clears the flag as soon as the inactive screen appears, so a failure
			// cannot leave the shared fixture's shop inactive for other tests.
			try
			{
				Tap(Shown<Button>(host, Resource.Id.btnSignIn));
				Type(host, Resource.Id.etAccountName, Shop);
				Type(host, Resource.Id.etEmail, Ana);
				Type(host, Resource.Id.etPassword, AnaPassword);
				Tap(Shown<Button>(host, Resource.Id.btnLogIn));
				Until(() => host.ScreenStack.CurrentScreen is InactiveShopView);
			}
			finally
			{
				shop.IsInactive = false;
			}

			Tap(Shown<Button>(host, Resource.Id.btnSendEmail));
			Until(() => Shown<TextView>(host, Resource.Id.lblEmailSent).Visibility == ViewStates.Visible);
			// One more file in the outbox directory is the support email written by the outbox
			// mail sender.
			Assert.Equal(sent + 1, Directory.GetFiles(outbox).Length);
			Close(host);
		}

		[Fact]
		public void ContactUsSendsTheCommentWithTheLog()
		{
			var host = Start();
			// Opens the contact screen through the app's navigation service by its model type.
			IocHelper.Get<IApp>().ShowView<ContactUsViewModel>(null, null, false);
			Type(host, Resource.Id.etEmail, Ana);
			Type(host, Resource.Id.etComments, "The VIN scanner does not focus.");
			// Waits until the app's log holds the start entry, so the sent log is known to contain
			// it.
			Until(() => UserFeedbackLogic.GetLogForSend().Contains("Started; server"));
			Tap(Shown<Button>(host, Resource.Id.btnSend));
			Until(() => IsTold(host, Resource.String.contact_us_sent));

			// Matched by text because the shared server state may hold messages from other tests.
			var message = Assert.Single(_Server.State.ContactMessages, x => x.Message == "The VIN scanner does not focus.");
			Assert.Equal(Ana, message.UserEmail);
			Assert.Contains("Started; server", message.Log);
			Close(host);
		}

		[Fact]
		public void HelpShowsTheAppVersionAndTheServerVersionOnceSynced()
		{
			var host = Start();
			IocHelper.Get<IApp>().ShowView<HelpViewModel>(null, null, false);
			Assert.Equal("DrasaRen Plus version " + IocHelper.Get<IAppInfo>().ApplicationVersion, Shown<TextView>(host, Resource.Id.lblAppVersion).Text);
			// The server version arrives by sync after the screen was drawn, so the screen is
			// closed and opened again to show it.
			Until(() => AppStateLogic.Instance.VersionString == "3.4.0");

			host.ScreenStack.CloseCurrentScreen(host.ScreenStack.CurrentScreen, false);
			IocHelper.Get<IApp>().ShowView<HelpViewModel>(null, null, false);
			Assert.Equal("CMOS v3.4.0", Shown<TextView>(host, Resource.Id.lblCmosVersion).Text);
			Close(host);
		}

		[Fact]
		public void PushRegistrationSendsTheKey_IncomingPushOpensTheJobsTab()
		{
			UserLogic.LogIn(null, Ana, AnaPassword, Shop, false);
			var host = Start();
			// A new key per run tells this run's registration apart on the shared server.
			var key = "gcm-" + Guid.NewGuid().ToString("N");
			var receiver = new PushHandlerBroadcastReceiver();
			// Handing the registration intent straight to the receiver makes the app send the key
			// to the server.
			receiver.OnReceive(host, new Intent(PushHandlerServiceBase.ActionRegistration).PutExtra("registration_id", key));
			Until(() => _Server.State.DevicePushKey == key);

			receiver.OnReceive(host, new Intent(PushHandlerServiceBase.ActionReceive).PutExtra("title", "New job").PutExtra("message", "Order 1042 is waiting"));
			// The receive intent posts a notification; the newest active one is taken as the one
			// just posted.
			var notification = ((NotificationManager)host.GetSystemService(Context.NotificationService)).ActiveNotifications.Values.Last();
			Assert.Equal("Order 1042 is waiting", notification.ContentText);
			// Sending its content intent does what a tap would; the Jobs tab must open inside the
			// same host activity.
			notification.ContentIntent.Send();
			Until(() => IocHelper.Get<MainViewModel>().CurrentPage == MainTabPage.Jobs);
			Assert.Same(host, Instrumentation.Instance.CurrentActivity);
			Close(host);
		}
	}
}
