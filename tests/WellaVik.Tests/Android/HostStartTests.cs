using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Reflection;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Main;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Main;
using WellaVik.WcfClient.Common;
using Xunit;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The app started as the host starts it: the application, then the launcher activity, on the stand-in.
	/// </summary>
	public class HostStartTests
	{
		/// <summary>
		/// Starts the application as a new process would (a fresh files directory, Initialization run
		/// again, so no other test's registrations stay), with its server setting pointed at the
		/// server given, then the launcher activity.
		/// </summary>
		internal static HostActivity Start(Bundle savedState = null, string targetScreen = null, string server = null)
		{
			typeof(Initialization).GetField("_IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			global::Android.App.Application.FilesDirectory = Path.Combine(Path.GetTempPath(), "wellavik-host-" + Guid.NewGuid().ToString("N"));
			Instrumentation.Instance.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
			if (server != null)
			{
				var appInfo = (AppInfoImplementation)IocHelper.Get<IAppInfo>();
				appInfo.BaseApiUrl = appInfo.NewApiUrl = server;
			}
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
		/// A touch as on a device: a view that doesn't take it leaves it to its parent; the one that
		/// takes the down gets the up.
		/// </summary>
		internal static void Tap(View view)
		{
			var taker = view;
			while (taker != null && !taker.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0)))
			{
				taker = taker.Parent as View;
			}
			(taker ?? view).DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 1, 0));
			Looper.MainLooper.RunPendingMessages();
		}

		/// <summary>
		/// The last shown view under the root with the id, or (id 0) the text.
		/// </summary>
		internal static TView Shown<TView>(View root, int id, string text = null) where TView : View
		{
			if (root == null || root.Visibility != ViewStates.Visible)
			{
				return null;
			}
			var group = root as ViewGroup;
			return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => Shown<TView>(group.GetChildAt(i), id, text)).LastOrDefault(v => v != null)
				?? (root is TView view && (id != 0 ? root.Id == id : root is TextView tv && tv.Text == text) ? view : null);
		}

		private static void Close(Activity activity)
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
