using OrmTest;
using WellaVik.Business.Logic.GoPro;
using WellaVik.Tests.Notifications;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Main.Settings;
using WellaVik.UiController.ViewModels.Main.Settings.GoPro;
using Xunit;

namespace WellaVik.Tests.Settings
{
	[Collection("Database")]
	public class SettingsTests
	{
		private class Camera : IGoProCamInfo
		{
			public Camera(string name) => Name = name;
			public string Name { get; }
			public bool IsShutterOpen { get; private set; }
			public event EventHandler IsShutterOpenChanged;
			public bool IsShutterAvailable => true;
			public Task SetShutterOpen(bool isOpen) { IsShutterOpen = isOpen; return Task.CompletedTask; }
			public long RecordingTimeMs => 0;
		}

		/// <summary>Cameras in range as a scan would find them.</summary>
		private class GoProInRange : IGoProInterop
		{
			public GoProInRange(params string[] names) => AvailableCamList = names.Select(x => (IGoProCamInfo)new Camera(x)).ToList();
			public void Found(params string[] names) { AvailableCamList = names.Select(x => (IGoProCamInfo)new Camera(x)).ToList(); AvailableCamListChanged?.Invoke(this, EventArgs.Empty); }
			public event EventHandler AvailableCamListChanged;
			public IReadOnlyList<IGoProCamInfo> AvailableCamList { get; private set; }
			public IGoProCamInfo ConnectedCamera { get; private set; }
			public event EventHandler CameraConnected;
			public event EventHandler CameraDisconnected;
			public void ConnectToCamera(IGoProCamInfo cam) { ConnectedCamera = cam; CameraConnected?.Invoke(this, EventArgs.Empty); }
			public void Disconnect() { ConnectedCamera = null; CameraDisconnected?.Invoke(this, EventArgs.Empty); }
			public bool IsConnecting => false;
			public event EventHandler IsConnectingChanged;
		}

		private class Answer : IDialogInterop
		{
			public DialogResult Result;
			public List<string> Messages = new List<string>();
			public void ShowDialog(IView view, string title, string message, Action<DialogEventArgs> onFinish, string yesText = null, string noText = null, string cancelText = null)
			{
				Messages.Add(message);
				onFinish(new DialogEventArgs(Result));
			}
		}

		private static GoProCamSettingsViewModel Show(IGoProInterop goPro, IDialogInterop dialogs)
		{
			var model = new GoProCamSettingsViewModel(null, new CoreSetup.InlineRunner(), new GoProCamSettingsProvider(), goPro, dialogs);
			model.OnShow();
			return model;
		}

		[Fact]
		public void CameraSettings_AreKeptAfterReopening_WidthApartFromHeight()
		{
			CoreSetup.Start();
			var camera = new CameraSettingsViewModel();
			camera.OnShow();
			camera.PhotoPreviewWidth = 1280;
			camera.PhotoPreviewHeight = 720;
			camera.UseCustomVideoCamera = true;
			camera.OnHide();

			CoreSetup.ReloadUserSettings();
			var reopened = new CameraSettingsViewModel();
			reopened.OnShow();
			Assert.Equal((1280, 720, true), (reopened.PhotoPreviewWidth, reopened.PhotoPreviewHeight, reopened.UseCustomVideoCamera));
		}

		[Fact]
		public void ConnectAndSave_KeepsTheCameraName_ConnectOnlyDoesNot()
		{
			CoreSetup.Start();
			var goPro = new GoProInRange("HERO9 Taller", "HERO7 Patio");
			var dialogs = new Answer { Result = DialogResult.OK };
			var model = Show(goPro, dialogs);
			model.Items[0].Select();
			dialogs.Result = DialogResult.No;
			model.Items[1].Select();
			Assert.Equal("HERO7 Patio", goPro.ConnectedCamera.Name);

			CoreSetup.ReloadUserSettings();
			Assert.Equal(new[] { "HERO9 Taller" }, new GoProCamSettingsProvider().SavedCamNames);
			var outOfRange = Show(new GoProInRange(), dialogs);
			var saved = Assert.Single(outOfRange.Items);
			Assert.Equal(("HERO9 Taller", false, true), (saved.Name, saved.Connected, saved.Autoconnect));
			saved.Select();
			Assert.Equal("Camera HERO9 Taller isn't available right now", dialogs.Messages.Last());
		}

		[Fact]
		public void SavedCamera_IsConnectedWhenItComesInRange()
		{
			CoreSetup.Start();
			new GoProCamSettingsProvider().SavedCamNames = new[] { "HERO9 Taller" };
			var goPro = new GoProInRange();
			new GoProLogic(goPro, new GoProCamSettingsProvider());

			goPro.Found("HERO7 Patio");
			Assert.Null(goPro.ConnectedCamera);
			goPro.Found("HERO7 Patio", "HERO9 Taller");
			Assert.Equal("HERO9 Taller", goPro.ConnectedCamera.Name);
		}
	}
}
