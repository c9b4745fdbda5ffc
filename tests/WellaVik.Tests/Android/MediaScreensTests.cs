/*
 * Drives an item's photo, video, audio-note and signature screens through the started app. Each
 * test gets its own inspection and item from the constructor and opens a screen with Show. It then
 * taps and touches that screen's views and checks what the database and the media files hold. The
 * camera picture and video come from Instrumentation: the tests that set them do so before opening
 * the screen and clear them in finally, so the next test starts without them.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Path = System.IO.Path;
using Android.Views;
using Android.Widget;
using App3.Controls.NavBars;
using OrmTest;
using WellaVik.AndroidUI;
using WellaVik.AndroidUI.Views.FastTransitionRefactoring;
using WellaVik.AndroidUI.Views.Inspection;
using WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media;
using WellaVik.AndroidUI.Views.Inspection.ItemDetails.Media.Overlays;
using WellaVik.AndroidUI.Views.Inspection.Signature;
using WellaVik.Business;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.Tests.Server;
using WellaVik.UiController;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using WellaVik.UiController.Models.Inspection.Media;
using WellaVik.UiController.ViewModels.Inspection.Signature;
using Xunit;
using static WellaVik.Tests.Android.HostStartTests;

namespace WellaVik.Tests.Android
{
	/// <summary>
	/// The media and signature screens of an item, opened as the app opens them (IApp.ShowView) in the
	/// started app.
	/// </summary>
	public class MediaScreensTests : IClassFixture<ServerFixture>
	{
		private readonly HostActivity _Host;
		private readonly InspectionItem _Item = new InspectionItem();

		/// <summary>
		/// xUnit builds a new instance for each test, so every test has its own inspection and
		/// item. The item is saved only after it takes the inspection's Id, which is read after the
		/// inspection's own Save.
		/// </summary>
		public MediaScreensTests(ServerFixture server)
		{
			_Host = StartOn(server);
			var inspection = new Inspection { RoNumber = "RO-11" };
			InspectionLogic.Save(inspection);
			_Item.InspectionId = inspection.Id;
			InspectionItemLogic.Save(_Item);
		}

		/// <summary>
		/// Opens the view model's screen over the current one and waits until the UI thread is idle
		/// so the screen is built. The test fails unless the new current screen is a T.
		/// </summary>
		private T Show<T>(Type viewModelType, object arg) where T : ScreenBase
		{
			IocHelper.Get<OrmTest.IApp>().ShowView(viewModelType, _Host.ScreenStack.CurrentScreen, arg);
			Instrumentation.Instance.WaitForIdleSync();
			return Assert.IsType<T>(_Host.ScreenStack.CurrentScreen);
		}

		[Fact]
		public void PhotoFromTheCamera_ArrowPlacedUndoneAndPlacedAgain_SavedAndShownAfterReopening()
		{
			// An 800 by 600 PNG stands for what the camera takes; the retake must copy exactly
			// these bytes into the item's media file.
			var photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			using (var file = File.Create(photo))
				Bitmap.CreateBitmap(800, 600, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, file);
			Instrumentation.Instance.CameraPhoto = photo;
			try
			{
				var arg = new MediaFileViewModelBase.ConstructorArg { InspectionItemId = _Item.Id, Index = 1, IsNew = true };
				var screen = Show<EditPhotoOverlaysView>(typeof(EditPhotoOverlaysViewModel), arg);
				Tap(screen.FindViewById(Resource.Id.btnRetake));
				Assert.True(screen.ViewModel.HasMediaFile);
				Assert.Equal(File.ReadAllBytes(photo), File.ReadAllBytes(screen.ViewModel.FilePath));

				// Null, not an empty list, when the canvas's first child is not an
				// ImageOverlayCanvas, so the Single and Empty checks then fail.
				IEnumerable<OverlayControlBase> Marks() => screen.FindViewById<ViewGroup>(Resource.Id.rlCanvas).GetChildAt(0) is ImageOverlayCanvas canvas ? canvas.OverlayControls : null;
				Tap(screen.FindViewById(Resource.Id.btnArrow));
				Assert.IsType<ArrowOverlayControl>(Assert.Single(Marks()));
				Tap(screen.FindViewById(Resource.Id.btnUndo));
				Assert.Empty(Marks());
				Tap(screen.FindViewById(Resource.Id.btnArrow));
				// A drag is one step: undone at once, the arrow is back where it was placed.
				foreach (var (action, x) in new[] { (MotionEventActions.Down, 100f), (MotionEventActions.Move, 150f), (MotionEventActions.Move, 200f), (MotionEventActions.Up, 200f) })
					screen.FindViewById<ViewGroup>(Resource.Id.rlCanvas).GetChildAt(0).DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 100, 0));
				// The drag runs from x 100 to 200 at y 100, so the arrow has left its placed x of
				// 400; the single Undo after it must bring that point back.
				Assert.NotEqual(400f, ((ArrowOverlayModel)Marks().Single().OverlayModel).ArrowPoint.X);
				Tap(screen.FindViewById(Resource.Id.btnUndo));
				Tap(screen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton);
				Assert.IsNotType<EditPhotoOverlaysView>(_Host.ScreenStack.CurrentScreen);

				// The test never sets arg.MediaFileId itself: it is read after Done from the same
				// argument object the screen was given. The saved arrow at (400, 300) is half of
				// the 800 by 600 picture in each direction, so the undone drag left nothing in the
				// database.
				var saved = PhotoOverlayLogic.GetForMediFile(arg.MediaFileId);
				Assert.Equal(PhotoOverlayType.Arrow, Assert.Single(saved).Type);
				Assert.Equal(new[] { 400f, 300f }, new[] { saved[0].X, saved[0].Y });

				// Reopened with the saved MediaFileId and without IsNew, the screen loads the
				// stored file and its arrow rather than taking a new photo.
				screen = Show<EditPhotoOverlaysView>(typeof(EditPhotoOverlaysViewModel), new MediaFileViewModelBase.ConstructorArg { InspectionItemId = _Item.Id, MediaFileId = arg.MediaFileId, Index = 1 });
				var arrow = Assert.IsType<ArrowOverlayControl>(Assert.Single(Marks()));
				Assert.Equal(400f, ((ArrowOverlayModel)arrow.OverlayModel).ArrowPoint.X);
				var file = screen.ViewModel.FilePath;
				Tap(screen.FindViewById(Resource.Id.btnDelete));
				// Delete removes both the file on disk and the overlays stored for it.
				Assert.Equal((false, 0), (File.Exists(file), PhotoOverlayLogic.GetForMediFile(arg.MediaFileId).Count));
			}
			finally
			{
				// Cleared even when an assertion fails, so a later Camera.Open finds no picture
				// and returns null.
				Instrumentation.Instance.CameraPhoto = null;
				Close(_Host);
			}
		}

		[Fact]
		public void VideoFromTheCameraApp_StoredOnTheItem()
		{
			// The content of these bytes is not checked for meaning; the test only compares the
			// stored file with them byte for byte.
			var video = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4");
			File.WriteAllBytes(video, new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 });
			Instrumentation.Instance.CameraVideo = video;
			try
			{
				var screen = Show<EditVideoView>(typeof(EditVideoViewModel), new MediaFileViewModelBase.ConstructorArg { InspectionItemId = _Item.Id, Index = 1, IsNew = true });
				Tap(screen.FindViewById(Resource.Id.btnRecord));

				// Single also proves that exactly one video record was stored on the item.
				var stored = DbContext.DB.Table<MediaFile>().Single(x => x.InspectionItemId == _Item.Id && x.Type == MediaFileType.Video);
				Assert.Equal(File.ReadAllBytes(video), File.ReadAllBytes(MediaFileHelpers.GetFullFilePath(stored)));
				// Back from the camera app, the screen shows the stored video; Done reports it added.
				Until(() => screen.FindViewById<TextView>(Resource.Id.lblFilePath).Text == MediaFileHelpers.GetFullFilePath(stored));
				Assert.Equal((false, true), (screen.FindViewById(Resource.Id.btnRecord).Enabled, screen.FindViewById(Resource.Id.btnDelete).Enabled));
				Tap(screen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton);
				Assert.True(Assert.IsType<CameraResult>(screen.ViewModel.Result).IsVideoAdded);
			}
			finally
			{
				Instrumentation.Instance.CameraVideo = null;
				Close(_Host);
			}
		}

		[Fact]
		public void AudioNoteRecordedFromTheRecorder_ThenRenamed()
		{
			var recorder = Show<AudioRecorderView>(typeof(AudioRecorderViewModel), new AudioRecorderViewModel.ConstructorArg { InspectionId = _Item.InspectionId });
			// The first recording, under a second, is dropped and the recorder stays; the second becomes the note.
			foreach (var length in new[] { 0, 1100 })
			{
				// Each round starts only once the recorder is back in its idle state, including
				// after the dropped first recording.
				Until(() => recorder.ViewModel.State == AudioRecorderState.None);
				Tap(recorder.FindViewById(Resource.Id.btnStart));
				Until(() => recorder.FindViewById<TextView>(Resource.Id.lblState).Text == CmMessages.AudioNotes.RecordingCaption);
				Thread.Sleep(length);
				Tap(recorder.FindViewById(Resource.Id.btnStop));
			}
			// Keeping the second recording closes the recorder screen.
			Until(() => _Host.ScreenStack.CurrentScreen != recorder);

			// The note is a new item of the same inspection, so the one item other than _Item must
			// be it.
			var note = DbContext.DB.Table<InspectionItem>().Single(x => x.InspectionId == _Item.InspectionId && x.Id != _Item.Id);
			var audio = DbContext.DB.Table<MediaFile>().Single(x => x.InspectionItemId == note.Id);
			Assert.True(File.Exists(MediaFileHelpers.GetFullFilePath(audio)));
			Assert.True(audio.DurationSeconds >= 1);

			var rename = Show<AudioRenameView>(typeof(AudioRenameViewModel), new AudioRenameViewModel.ConstructorArg { AudioMediaFileId = audio.Id, InspectionItemId = note.Id });
			// The rename screen opens with the note's default name.
			Assert.Equal("Audio note 1", rename.FindViewById<EditText>(Resource.Id.etFilter).Text);
			// Apply with no name does nothing, and the Apply after it still renames.
			rename.FindViewById<EditText>(Resource.Id.etFilter).Text = "";
			rename.ViewModel.Apply();
			Assert.Same(rename, _Host.ScreenStack.CurrentScreen);
			rename.FindViewById<EditText>(Resource.Id.etFilter).Text = "Rattle at the back";
			// Done is tapped only once it is enabled for the new name.
			Until(() => rename.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton.Enabled);
			Tap(rename.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton);

			Assert.NotSame(rename, _Host.ScreenStack.CurrentScreen);
			// The new name is stored as the name of the note item's inspection type, not on the
			// media file.
			Assert.Equal("Rattle at the back", InspectionTypeLogic.GetById(InspectionItemLogic.GetById(note.Id).InspectionTypeId).Name);
			Close(_Host);
		}

		[Fact]
		public void CustomerSignatureDrawnAndSaved_ClearedAfterConfirmation()
		{
			var arg = new SignatureViewModelBase<SignatureMediaFile>.ConstructorArg { InspectionId = _Item.InspectionId };
			var screen = Show<SignatureView>(typeof(SignatureViewModel), arg);
			var pad = screen.FindViewById(Resource.Id.signatureControl);
			// A zero width would mean the pad is not laid out yet, so the touches below could miss
			// it.
			Assert.True(pad.Width > 0);
			foreach (var (action, x) in new[] { (MotionEventActions.Down, 40f), (MotionEventActions.Move, 120f), (MotionEventActions.Up, 120f) })
				pad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 60, 0));
			Tap(screen.FindViewById<CmNavBarTextTitleText>(Resource.Id.navBar).btnRightButton);

			Assert.NotSame(screen, _Host.ScreenStack.CurrentScreen);
			var signature = SignatureMediaFileLogic.GetForInspection(_Item.InspectionId);
			Assert.NotNull(BitmapFactory.DecodeFile(MediaFileHelpers.GetFullFilePath(signature)));
			// The stroke runs from (40, 60) to (120, 60); the saved box is its bounds widened by 5
			// on every side: left 40 − 5 = 35, top 60 − 5 = 55, width 80 + 10 = 90, height 0 + 10
			// = 10.
			Assert.Equal(new[] { 35, 55, 90, 10 }, new[] { signature.Left, signature.Top, signature.Width, signature.Height });

			screen = Show<SignatureView>(typeof(SignatureViewModel), arg);
			Tap(screen.FindViewById(Resource.Id.btnClear));
			// Clear asks first: only the positive button of that one alert deletes the saved
			// signature.
			var dialog = Assert.Single(Dialog.ShownDialogs.OfType<AlertDialog>());
			Assert.Equal(CmMessages.RoNumberAndVin.Signature.ClearSignatureConfirmationMessage, dialog.Message);
			Tap(dialog.GetButton((int)DialogButtonType.Positive));
			Assert.Null(SignatureMediaFileLogic.GetForInspection(_Item.InspectionId));
			Close(_Host);
		}
	}
}
