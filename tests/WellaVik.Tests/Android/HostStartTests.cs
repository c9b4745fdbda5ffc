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
using WellaVik.Common.Ioc;
using WellaVik.Tests.Server;
using WellaVik.WcfClient.Common;
using WellaVik.UiController.Models.Main;
using Xunit;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The app started as the host starts it: the application, then the launcher activity, on the stand-in.
	/// </summary>
	public class HostStartTests
	{
		internal static HostActivity Start(Bundle savedState = null, string targetScreen = null)
		{
			StartApplication();
			return Open(savedState, targetScreen);
		}

		private static HostActivity Open(Bundle savedState = null, string targetScreen = null)
		{
			var intent = new Intent(global::Android.App.Application.Context, typeof(HostActivity));
			if (targetScreen != null)
			{
				intent.PutExtra("TargetScreen", targetScreen);
			}
			var host = (HostActivity)Instrumentation.Instance.StartActivitySync(intent, savedState);
			Looper.MainLooper.RunPendingMessages();
			return host;
		}

		/// <summary>
		/// The application, with its joining (files, registrations, bus) made afresh as on a new install:
		/// other tests replace registrations in the same process.
		/// </summary>
		private static void StartApplication()
		{
			global::Android.App.Application.FilesDirectory = Path.Combine(Path.GetTempPath(), "wellavik-host-" + Guid.NewGuid().ToString("N"));
			if (global::Android.App.Application.Context == null)
			{
				Instrumentation.Instance.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
				return;
			}
			typeof(Initialization).GetField("_IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Initialization.InitialSetup(global::Android.App.Application.Context, false);
		}

		/// <summary>
		/// The app with its server setting at the fixture's server and the user signed in, as a start
		/// after a sign-in finds them.
		/// </summary>
		internal static HostActivity StartSignedIn(ServerFixture server)
		{
			StartApplication();
			var appInfo = (AppInfoImplementation)IocHelper.Get<IAppInfo>();
			appInfo.BaseApiUrl = appInfo.NewApiUrl = server.AppInfo.BaseApiUrl;
			UserLogic.LogIn(null, "ana.torres@taller-demo.example", "Recepcion#2026", "Taller Demo Norte", true);
			return Open();
		}

		/// <summary>
		/// Runs what the app posts to its UI thread until the condition holds (its server calls run in the background).
		/// </summary>
		internal static void Until(Func<bool> condition)
		{
			for (int i = 0; i < 500 && !condition(); i++)
			{
				Thread.Sleep(10);
				Looper.MainLooper.RunPendingMessages();
			}
			Assert.True(condition());
		}

		internal static void Tap(View view)
		{
			view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
			view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0));
			Looper.MainLooper.RunPendingMessages();
		}

		internal static void Close(Activity activity)
		{
			activity.Finish();
			Looper.MainLooper.RunPendingMessages();
		}

		[Fact]
		public void FirstScreenIsTheTabHostWithTheSharedModel_TabsFollowTheModel()
		{
			IocHelper.Get<MainViewModel>().CurrentPage = MainTabPage.Home;
			var host = Start();

			var screen = Assert.IsType<MainViewNew>(host.ScreenStack.CurrentScreen);
			Assert.Same(IocHelper.Get<MainViewModel>(), screen.ViewModel);
			Assert.Same(screen, screen.ViewModel.View);
			Assert.True(File.Exists(Path.Combine(global::Android.App.Application.FilesDirectory, "data", "WellaVik.db3")));

			Tap(screen.FindViewById(Resource.Id.btnJobsTab));
			Assert.Equal(MainTabPage.Jobs, screen.ViewModel.CurrentPage);
			screen.ViewModel.CurrentPage = MainTabPage.Home;
			Assert.True(screen.FindViewById(Resource.Id.btnHomeTab).Selected);
			Assert.False(screen.FindViewById(Resource.Id.btnJobsTab).Selected);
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
			Instrumentation.Instance.CallActivityOnSaveInstanceState(host, state);
			Close(host);

			var restored = Start(state);
			Assert.IsType<MainViewNew>(restored.ScreenStack.CurrentScreen);
			Assert.Same(IocHelper.Get<MainViewModel>(), restored.ScreenStack.CurrentScreen.DataContext);
			Close(restored);

			var pushed = Start(targetScreen: "NewInspection");
			Assert.Equal(MainTabPage.Jobs, IocHelper.Get<MainViewModel>().CurrentPage);
			Assert.True(pushed.ScreenStack.CurrentScreen.FindViewById(Resource.Id.btnJobsTab).Selected);
			Close(pushed);
		}

		[Fact]
		public void BigNumericKeyboardTypesDigits_BackClosesItAndTellsTheScreen()
		{
			var host = Start();
			var field = new EditText(host) { Text = "4" };
			field.SetSelection(1);
			var closed = 0;
			host.ShowBigBumericKeyboard(field, () => closed++);

			foreach (var key in new[] { Resource.Id.btnKey1, Resource.Id.btnKeyDelete, Resource.Id.btnKey7, Resource.Id.btnKey2 })
			{
				Tap(host.FindViewById(key));
			}
			Assert.Equal("472", field.Text);

			host.OnBackPressed();
			Assert.False(host.IsBigBumericKeyboardShown());
			Assert.Equal(1, closed);
			Assert.False(host.IsFinishing);
			Close(host);
		}
	}
}
