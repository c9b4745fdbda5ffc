/*
 * Drives the notifications, offers, settings and camera settings screens and the real-time hub in
 * an app started on the shared server; the constructor starts the application and the host, and
 * each test closes the host itself. Screens are opened by model type through the app's navigation,
 * and rows are found by walking the view tree for a list item template holding a text. The camera
 * test empties the cameras in reach before closing, so later tests see none.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using App3.Interfaces;
using Com.Gopro.Wsdk.Domain.Camera.Discover;
using OrmTest;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Main;
using WellaVik.AndroidUI.Views.Notifications;
using WellaVik.AndroidUI.Views.Offers;
using WellaVik.AndroidUI.Views.ToolsAndSetings.Settings;
using WellaVik.AndroidUI.Views.ToolsAndSetings.Settings.GoPro;
using WellaVik.Business.Inspections.QueryStack.Services.Notifications;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Common.Helpers;
using WellaVik.Common.Hub;
using WellaVik.Common.Ioc;
using WellaVik.Stubs.Hub;
using WellaVik.Tests.Notifications;
using WellaVik.Tests.Server;
using WellaVik.UiController.ViewModels.Main.Settings;
using WellaVik.UiController.ViewModels.Notifications;
using WellaVik.UiController.ViewModels.Offers;
using WellaVik.WcfClient.Dto.HubMessages.Notifications;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// Notifications, offers, settings and the GoPro camera through their screens, in the app started on
	/// the server. Nothing in the app opens the notifications, offers or settings menu screens yet, so the
	/// tests open them with IApp.ShowView, as such a way in would.
	/// </summary>
	public class NotificationsOffersSettingsScreenTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture _Server;
		private readonly HostActivity _Host;

		public NotificationsOffersSettingsScreenTests(ServerFixture server)
		{
			_Server = server;
			_Host = StartOn(server);
		}

		private View Show(Type viewModelType)
		{
			// Showing a view posts work, so pending messages run before the new top screen is
			// returned.
			IocHelper.Get<IApp>().ShowView(viewModelType, null, null, false);
			Looper.MainLooper.RunPendingMessages();
			return _Host.ScreenStack.CurrentScreen;
		}

		/// <summary>
		/// Depth first in child order; a TextView contributes its own text and ends that branch,
		/// and any other non-group view contributes nothing.
		/// </summary>
		private static List<string> Texts(View view) => view is TextView text ? new List<string> { text.Text }
			: view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => Texts(group.GetChildAt(i))).ToList() : new List<string>();

		/// <summary>The list row showing the text.</summary>
		private static View Row(View root, string text)
		{
			// The first list item template, depth first, whose texts include this exact text; null
			// when none does.
			if (root is IItemTemplate && Texts(root).Contains(text))
				return root;
			var group = root as ViewGroup;
			return Enumerable.Range(0, group?.ChildCount ?? 0).Select(i => Row(group.GetChildAt(i), text)).FirstOrDefault(x => x != null);
		}

		[Fact]
		public void Notifications_ListedByDay_ReadingOneMarksItReadOnTheServerAndGoesHome()
		{
			var screen = Show(typeof(NotificationsViewModel));
			var rows = screen.FindViewById<ViewGroup>(Resource.Id.lvItems);
			// The rows are built after loading, so the test waits for all five.
			Until(() => rows.ChildCount == 5);

			// Headers in the first and fourth rows put two notifications under the first day and
			// one under the second.
			Assert.Equal(new[] { true, false, false, true, false }, Enumerable.Range(0, 5).Select(i => rows.GetChildAt(i) is DayHeaderTemplate));
			Assert.Equal(new[] { "Cita nueva", "Cita confirmada", "Orden lista" }, Enumerable.Range(0, 5).Select(rows.GetChildAt)
				.OfType<NotificationItemTemplate>().Select(x => x.FindViewById<TextView>(Resource.Id.lblCaption).Text));
			// An order's notification opens that order's inspection; back then returns to the
			// list.
			Tap(Row(screen, "Orden lista"));
			Until(() => _Host.ScreenStack.CurrentScreen.FindViewById<TextView>(Resource.Id.lblSubtitle)?.Text == "10041");
			_Host.OnBackPressed();
			Tap(Row(screen, "Cita confirmada"));
			// Reading the other notification marks notification 1 read on the server and leaves
			// the tab host on top.
			Until(() => _Server.State.GetLastNotifications(1, 100).Notifications.Single(x => x.Id == 1).IsRead);
			Assert.IsType<MainViewNew>(_Host.ScreenStack.CurrentScreen);
			Close(_Host);
		}

		[Fact]
		public void Offers_ListTheServersOffers_PullRefreshesThem()
		{
			var screen = Show(typeof(OffersViewModel));
			// Waits for an offer's text and for the model to stop loading, so the list is complete
			// before checking it.
			Until(() => Texts(screen).Contains("Alineación y balanceo") && ((OffersViewModel)((ScreenBase)screen).DataContext).IsLoading == false);
			Assert.Contains("Afinación mayor", Texts(screen));

			var refresh = screen.FindViewById(Resource.Id.srlRefresh);
			// A down at y 1 and an up at y 400 pull the list down; the wait ends when the refresh
			// indicator stops.
			refresh.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
			refresh.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 1, 400, 0));
			Until(() => !((AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout)refresh).Refreshing);
			Close(_Host);
		}

		[Fact]
		public void Settings_AChangedSettingIsKeptAfterReopening()
		{
			var menu = Show(typeof(SettingsViewModel));
			Tap(Row(menu, "Camera"));
			var camera = _Host.ScreenStack.CurrentScreen;
			Assert.IsType<CameraSettingsView>(camera);
			Tap(camera.FindViewById(Resource.Id.cbUseCustomVideoCamera));
			camera.FindViewById<EditText>(Resource.Id.etPhotoPreviewWidth).Text = "1280";
			camera.FindViewById<EditText>(Resource.Id.etPhotoPreviewHeight).Text = "720";
			_Host.OnBackPressed();
			Looper.MainLooper.RunPendingMessages();

			// Reloading the settings from storage before reopening shows the values were saved,
			// not only held in memory.
			CoreSetup.ReloadUserSettings();
			Tap(Row(_Host.ScreenStack.CurrentScreen, "Camera"));
			var reopened = _Host.ScreenStack.CurrentScreen;
			Assert.True(reopened.FindViewById<CheckBox>(Resource.Id.cbUseCustomVideoCamera).Checked);
			Assert.False(reopened.FindViewById<CheckBox>(Resource.Id.cbUseCustomPhotoCamera).Checked);
			Assert.Equal(("1280", "720"), (reopened.FindViewById<EditText>(Resource.Id.etPhotoPreviewWidth).Text, reopened.FindViewById<EditText>(Resource.Id.etPhotoPreviewHeight).Text));
			Close(_Host);
		}

		[Fact]
		public void GoPro_ACameraInReachIsConnectedAndSaved_ConnectOnlyIsNotSaved_ASavedOneIsConnectedOnceInReach()
		{
			var menu = Show(typeof(SettingsViewModel));
			Tap(Row(menu, "GoPro cameras"));
			var screen = Assert.IsType<GoProCamSettingsView>(_Host.ScreenStack.CurrentScreen);
			var goPro = IocHelper.Get<IGoProInterop>();
			// Finds a mark view on that camera's row.
			View Mark(int id) => Row(screen, "HERO9 Taller").FindViewById(id);
			// Taps a camera's row, answers the single alert shown with the given button, and
			// returns the alert's message.
			string Answer(string camera, int button)
			{
				Tap(Row(screen, camera));
				var dialog = Dialog.ShownDialogs.OfType<AlertDialog>().Single();
				Tap(dialog.GetButton(button));
				return dialog.Message;
			}
			GpCameraDiscoverer.SetCamerasInReach("HERO9 Taller", "HERO7 Patio");
			Looper.MainLooper.RunPendingMessages();

			// Positive connects the camera and saves it, as both marks show; neutral then connects
			// the second without saving it, so after reloading only the first name is saved.
			Answer("HERO9 Taller", (int)DialogButtonType.Positive);
			Until(() => Mark(Resource.Id.vwConnected).Visibility == ViewStates.Visible);
			Assert.Equal(ViewStates.Visible, Mark(Resource.Id.vwAutoconnect).Visibility);
			Answer("HERO7 Patio", (int)DialogButtonType.Neutral);
			Until(() => goPro.ConnectedCamera?.Name == "HERO7 Patio");
			CoreSetup.ReloadUserSettings();
			Assert.Equal("HERO9 Taller", UserSettingsLogic.Instance.SavedGoProCamNamesCsv);

			goPro.Disconnect();
			// With the saved camera out of reach its row keeps only the autoconnect mark, and
			// asking to connect gives the unavailable message without connecting.
			GpCameraDiscoverer.SetCamerasInReach("HERO7 Patio");
			Until(() => Mark(Resource.Id.vwConnected).Visibility == ViewStates.Gone && Mark(Resource.Id.vwAutoconnect).Visibility == ViewStates.Visible);
			Assert.Equal("Camera HERO9 Taller isn't available right now", Answer("HERO9 Taller", (int)DialogButtonType.Positive));
			Assert.Null(goPro.ConnectedCamera);
			// Bringing the saved camera back in reach connects it with no tap.
			GpCameraDiscoverer.SetCamerasInReach("HERO7 Patio", "HERO9 Taller");
			Until(() => goPro.ConnectedCamera?.Name == "HERO9 Taller");
			goPro.Disconnect();
			GpCameraDiscoverer.SetCamerasInReach();
			Close(_Host);
		}

		[Fact]
		public void Hub_RunsWhileASessionRuns_PausedWhileTheAppSleeps()
		{
			var hub = IocHelper.Get<HubProxy>();
			// One hub instance is registered under both types, and it starts disconnected.
			Assert.Same(hub, IocHelper.Get<IHubProxy>());
			Assert.Equal(HubStatus.Disconnected, hub.Status);

			UserLogic.LogIn(null, "ana.torres@taller-demo.example", "Recepcion#2026", "Taller Demo Norte", false);
			var notifications = new NotificationsService(new JsonSerializerImplementation());
			Assert.Equal(0, notifications.GetNotificationCount());
			// Deliver returns true while a session exists, and the message makes the app fetch
			// notifications, three here.
			Assert.True(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			Until(() => notifications.GetNotificationCount() == 3);

			// Pausing the activity pauses the hub and resuming reconnects it; after sign-out
			// Deliver returns false.
			Instrumentation.Instance.CallActivityOnPause(_Host);
			Assert.Equal(HubStatus.Pause, hub.Status);
			Instrumentation.Instance.CallActivityOnResume(_Host);
			Assert.Equal(HubStatus.Connected, hub.Status);
			UserLogic.LogOut();
			Assert.False(hub.Deliver(new RealTimeNotificationPubnubMessage()));
			Close(_Host);
		}
	}
}
