/*
 * Holds the harness the Android screen tests import statically, plus its own tests of the host
 * activity. StartApplication dismisses dialogs, points the app at a new files directory, clears a
 * static event, reloads settings, clears the edited inspection, then creates or re-initializes the
 * application. Start launches the host activity through instrumentation and waits for idle, while
 * Tap, Until and Close drive the UI thread and wait on it. Start builds its intent on the
 * application context, so StartApplication or StartOn comes first.
 */
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Main;
using OrmTest;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.WcfClient.Common;
using WellaVik.UiController.Models.Main;
using WellaVik.Business.Logic.Offers;
using WellaVik.Tests.Notifications;
using WellaVik.Tests.Server;
using Xunit;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The app started as the host starts it: the application, then the launcher activity, on the stand-in.
	/// </summary>
	public class HostStartTests
	{
		public HostStartTests()
		{
			StartApplication();
		}

		/// <summary>
		/// The application started anew with empty files and no dialog shown. Initialization runs again when
		/// the application exists already, since other tests replace the container's registrations. A server
		/// address points the app's setting at it.
		/// </summary>
		internal static void StartApplication(string server = null)
		{
			// Dismissed first so a dialog left by an earlier test cannot cover the new screens.
			foreach (var dialog in Dialog.ShownDialogs)
			{
				dialog.Dismiss();
			}
			// A new temporary directory on each call gives the app empty files, including a new
			// database.
			global::Android.App.Application.FilesDirectory = Path.Combine(Path.GetTempPath(), "wellavik-host-" + Guid.NewGuid().ToString("N"));
			// Clears the static event's handlers by reflection so handlers from an earlier run are
			// not called.
			typeof(OffersLogic).GetField("IsRefreshingChanged", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			CoreSetup.ReloadUserSettings();
			InspectionEditLogic.EditInspection(null);
			// With no application context yet, the application is created through
			// instrumentation's OnCreate; otherwise the private flag is reset and InitialSetup
			// runs on the existing context.
			if (global::Android.App.Application.Context == null)
			{
				Instrumentation.Instance.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
			}
			else
			{
				typeof(Initialization).GetField("_IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
				Initialization.InitialSetup(global::Android.App.Application.Context, false);
			}
			if (server != null)
			{
				var appInfo = (AppInfoImplementation)IocHelper.Get<IAppInfo>();
				// Both the base and the new API addresses are set to the test server.
				appInfo.BaseApiUrl = appInfo.NewApiUrl = server;
			}
		}

		/// <summary>
		/// The application started anew on the fixture's server, then the launcher activity.
		/// </summary>
		internal static HostActivity StartOn(ServerFixture server)
		{
			StartApplication(server.AppInfo.BaseApiUrl);
			return Start();
		}

		internal static HostActivity Start(Bundle savedState = null, string targetScreen = null)
		{
			var intent = new Intent(global::Android.App.Application.Context, typeof(HostActivity));
			if (targetScreen != null)
			{
				intent.PutExtra("TargetScreen", targetScreen);
			}
			// A non-null savedState restores a saved stack; waiting for idle lets the first screen
			// be pushed before the host is returned.
			var host = (HostActivity)Instrumentation.Instance.StartActivitySync(intent, savedState);
			Instrumentation.Instance.WaitForIdleSync();
			return host;
		}

		internal static void Tap(View view)
		{
			// A down and then an up event at point (1, 1) form a tap; waiting for idle lets the
			// work the click posts run.
			view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
			view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0));
			Instrumentation.Instance.WaitForIdleSync();
		}

		internal static void Close(Activity activity)
		{
			activity.Finish();
			// Finish only requests closing; running the pending messages carries it out before the
			// next test.
			Looper.MainLooper.RunPendingMessages();
		}

		/// <summary>
		/// Runs the UI thread's messages until the condition holds (background work posts its results there),
		/// for up to a minute, which a busy machine meets.
		/// </summary>
		internal static void Until(Func<bool> condition)
		{
			// The deadline is taken before the first idle wait, and each later check follows a 10
			// ms sleep and another idle wait; past the deadline the test fails with "timed out"
			// instead of hanging.
			var deadline = DateTime.UtcNow.AddSeconds(60);
			Instrumentation.Instance.WaitForIdleSync();
			while (!condition())
			{
				Assert.True(DateTime.UtcNow < deadline, "timed out");
				Thread.Sleep(10);
				Instrumentation.Instance.WaitForIdleSync();
			}
		}

		[Fact]
		public void FirstScreenIsTheTabHostWithTheSharedModel_TabsFollowTheModel()
		{
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Home;
			var host = Start();

			var screen = Assert.IsType<MainViewNew>(host.ScreenStack.CurrentScreen);
			Assert.Same(IocHelper.Get<MainViewModel>(), screen.ViewModel);
			Assert.Same(screen, screen.ViewModel.View);
			// The database is created inside the new files directory, in its data folder.
			Assert.True(File.Exists(Path.Combine(global::Android.App.Application.FilesDirectory, "data", "WellaVik.db3")));

			// Tapping a tab sets the model, and setting the model selects the tab, so the binding
			// works both ways.
			Tap(screen.FindViewById(Resource.Id.btnJobsTab));
			Assert.Equal(MainTabPage.Jobs, screen.ViewModel.CurrentPage);
			screen.ViewModel.CurrentPage = MainTabPage.Home;
			Assert.True(screen.FindViewById(Resource.Id.btnHomeTab).Selected);
			Assert.False(screen.FindViewById(Resource.Id.btnJobsTab).Selected);
			// Hiding the tab bar gives Gone, not Invisible; it is shown again because the model is
			// shared with later tests.
			screen.ViewModel.IsTabBarVisible = false;
			Assert.Equal(ViewStates.Gone, screen.FindViewById(Resource.Id.tpTabs).Visibility);
			screen.ViewModel.IsTabBarVisible = true;
			Close(host);
		}

		[Fact]
		public void SavedStackIsRestored_PushForANewInspectionOpensTheJobsTab()
		{
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Home;
			var host = Start();
			var state = new Bundle();
			// Saves the stack into a bundle and starts a new host from it; the restored top screen
			// must be bound to the same shared model.
			Instrumentation.Instance.CallActivityOnSaveInstanceState(host, state);
			Close(host);

			var restored = Start(state);
			Assert.IsType<MainViewNew>(restored.ScreenStack.CurrentScreen);
			Assert.Same(IocHelper.Get<MainViewModel>(), restored.ScreenStack.CurrentScreen.DataContext);
			Close(restored);

			// The NewInspection target screen switches the shared model to Jobs, and the tab shows
			// as selected.
			var pushed = Start(targetScreen: "NewInspection");
			Assert.Equal(MainTabPage.Jobs, IocHelper.Get<MainViewModel>().CurrentPage);
			Assert.True(pushed.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab).Selected);
			Close(pushed);
		}

		[Fact]
		public void BigNumericKeyboardTypesDigits_BackClosesItAndTellsTheScreen()
		{
			var host = Start();
			// The field holds "4" with the cursor after it; keys 1, delete, 7, 2 give "41", "4",
			// "47", "472", so typing inserts at the cursor and delete removes the character before
			// it.
			var field = new EditText(host) { Text = "4" };
			field.SetSelection(1);
			var closed = 0;
			host.ShowBigBumericKeyboard(field, () => closed++);

			foreach (var key in new[] { Resource.Id.btnKey1, Resource.Id.btnKeyDelete, Resource.Id.btnKey7, Resource.Id.btnKey2 })
			{
				Tap(host.FindViewById(key));
			}
			Assert.Equal("472", field.Text);

			// Back closes the keyboard and calls the close callback once; the activity is not
			// finishing, so back went no further.
			host.OnBackPressed();
			Assert.False(host.IsBigBumericKeyboardShown());
			Assert.Equal(1, closed);
			Assert.False(host.IsFinishing);
			Close(host);
		}
	}
}
