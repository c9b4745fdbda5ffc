using Android.App;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Controls.Virtualized;
using WellaVik.AndroidUI.Interop;
using WellaVik.AndroidUI.Interop.GoPro;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.ToolsAndSetings.Settings.GoPro;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Main.Settings.GoPro;
using Xunit;

namespace WellaVik.Tests.Android
{
	[Collection("Database")]
	public class GoProCamSettingsViewTests
	{
		private class InlineRunner : IBackgroundThreadRunner
		{
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) => action();
		}

		[Fact]
		public void SettingsScreenListsTheSavedCameras_NoneOfThemInReach()
		{
			Application.FilesDirectory = Path.Combine(Path.GetTempPath(), "wellavik-" + Guid.NewGuid().ToString("N"));
			var activity = new Activity();
			DbContext.Initialize(new DirectoryProviderImplementation(activity));
			var runner = new InlineRunner();
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(runner);
			IocHelper.RegisterInstance<IGoProInterop>(new AndroidGoProInterop(activity, runner));
			IocHelper.Register<IGoProCamSettingsProvider, GoProCamSettingsProvider>(false);
			IocHelper.Register<IDialogInterop, DialogInterop>();
			IocHelper.Get<IGoProCamSettingsProvider>().SavedCamNames = new[] { "HERO9 Shop", "HERO7 Bay 2" };

			var screens = new ScreenManager(activity);
			screens.PreloadScreen(typeof(GoProCamSettingsViewModel), null, null);
			var host = new FrameLayout(activity);
			screens.ShowLastPreloaded(host, null, null, null);

			var screen = (GoProCamSettingsView)host.GetChildAt(0);
			Assert.IsType<GoProCamSettingsViewModel>(screen.DataContext);
			Assert.NotNull(screen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnLeftButton);
			var rows = screen.FindViewById<VirtualizedRepeater>(Resource.Id.lvItems);
			var cameras = Enumerable.Range(0, rows.ChildCount).Select(i => (GoProCamItemView)rows.GetChildAt(i)).ToList();
			Assert.Equal(new[] { "HERO9 Shop", "HERO7 Bay 2" }, cameras.Select(x => x.FindViewById<TextView>(Resource.Id.lblCaption).Text));
			Assert.All(cameras, x => Assert.Equal(ViewStates.Visible, x.FindViewById(Resource.Id.vwAutoconnect).Visibility));
			Assert.All(cameras, x => Assert.Equal(ViewStates.Gone, x.FindViewById(Resource.Id.vwConnected).Visibility));
		}
	}
}
