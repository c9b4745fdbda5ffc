using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.CommandStack.Handlers.Inspections.Media;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media;
using WellaVik.Common.Drawings;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using WellaVik.UiController.ViewModels.Inspection.Signature;
using WellaVik.UiController.ViewModels.Inspection.Signature.TeamMember;
using Xunit;

namespace WellaVik.Tests.Media
{
	[Collection("Database")]
	public class MediaTests
	{
		class Directories : IDirectoryProvider
		{
			readonly string _Root = Path.Combine(Path.GetTempPath(), "wellavik-media-" + Guid.NewGuid().ToString("N"));
			public string GetDataRootDirectory() => Path.Combine(_Root, "data");
			public string GetMediaRootDirectory() => Directory.CreateDirectory(Path.Combine(_Root, "media")).FullName;
			public string GetNewPhotoFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".jpg");
			public string GetNewVideoFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".mp4");
			public string GetNewAudioFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".m4a");
			public void CleanTemporaryDirectory() { }
		}

		/// <summary>Runs at once; delayed actions (the recorder's clock) are left out.</summary>
		class Runner : IBackgroundThreadRunner
		{
			public void RunOnUiThread(Action action, string caller = null) => action();
			public void RunOnBackgroundThread(Action action, string caller = null) => action();
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) { }
		}

		class Recorder : IAudioRecorder
		{
			public void Start(string fileName) => File.WriteAllBytes(fileName, new byte[] { 1, 2, 3 });
			public void Stop() { }
		}

		class View : IView
		{
			public int Closed;
			public void RefreshScreen() { }
			public void Close(bool goToMainScreen = false) => Closed++;
		}

		class Dialogs : IDialogInterop
		{
			public void ShowDialog(IView view, string title, string message, Action<DialogEventArgs> onFinish, string yesText = null, string noText = null, string cancelText = null)
				=> onFinish(new DialogEventArgs(DialogResult.Yes));
		}

		readonly Directories _Directories = new Directories();
		readonly InspectionItem _Item = new InspectionItem();

		public MediaTests()
		{
			DbContext.Initialize(_Directories);
			IocHelper.RegisterInstance<IDirectoryProvider>(_Directories);
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(new Runner());
			var inspection = new Inspection { RoNumber = "RO-11" };
			InspectionLogic.Save(inspection);
			_Item.InspectionId = inspection.Id;
			InspectionItemLogic.Save(_Item);
		}

		[Fact]
		public void PhotoOverlays_AddUndoAgainSave_ShowAfterReopening_AndAGestureUndoesAsOneStep()
		{
			var arg = new MediaFileViewModelBase.ConstructorArg { InspectionItemId = _Item.Id, Index = 1, IsNew = true };
			var photo = (EditPhotoOverlaysViewModel)IocHelper.Get(typeof(EditPhotoOverlaysViewModel), arg);
			photo.OnShow();
			var photoFile = _Directories.GetNewPhotoFileName();
			File.WriteAllBytes(photoFile, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
			photo.SetFilePath(photoFile);
			var canvas = photo.PhotoOverlayCanvasViewModel;
			canvas.OverlayClipRect = new RectangleF(0, 0, 1000, 1000);

			canvas.AddNewArrow(new PointF(100, 100));
			Assert.True(canvas.HistoryTransactionManager.Undo());
			Assert.Empty(canvas.Overlays);
			Assert.Null(canvas.CurrentlyEdited);
			Assert.False(canvas.HistoryTransactionManager.Undo());
			canvas.AddNewArrow(new PointF(200, 300));
			canvas.AddNewCircle(new PointF(500, 500));

			canvas.HistoryTransactionManager.BeginTransaction();
			canvas.SelectOverlay(canvas.Overlays[0]);
			canvas.MoveCurrentlyEditedOverlay(10, 0);
			canvas.MoveCurrentlyEditedOverlay(10, 0);
			canvas.HistoryTransactionManager.CommitTransaction();
			Assert.Equal(new PointF(220, 300), ((ArrowOverlayModel)canvas.Overlays[0]).ArrowPoint);
			canvas.HistoryTransactionManager.Undo();
			Assert.Equal(new PointF(200, 300), ((ArrowOverlayModel)canvas.Overlays[0]).ArrowPoint);
			Assert.IsType<CircleOverlayModel>(canvas.CurrentlyEdited);
			photo.Save();
			Assert.True(((CameraResult)photo.Result).IsPhotoAdded);

			var reopened = (EditPhotoOverlaysViewModel)IocHelper.Get(typeof(EditPhotoOverlaysViewModel),
				new MediaFileViewModelBase.ConstructorArg { InspectionItemId = _Item.Id, MediaFileId = arg.MediaFileId, Index = 1 });
			reopened.OnShow();
			Assert.True(File.Exists(reopened.FilePath));
			Assert.Equal(new[] { "Arrow 200,300", "Circle 500,500" }, reopened.PhotoOverlayCanvasViewModel.Overlays
				.Select(x => x.ToImageOverlay()).Select(x => $"{x.Type} {x.X},{x.Y}"));

			reopened.Delete();
			Assert.False(File.Exists(reopened.FilePath));
			Assert.Empty(PhotoOverlayLogic.GetForMediFile(arg.MediaFileId));
		}

		[Fact]
		public void AudioRecording_UnderOneSecondIsDropped_LongerOneBecomesANoteThatCanBeRenamed()
		{
			IocHelper.RegisterInstance<IAudioRecorder>(new Recorder());
			var view = new View();
			var recorder = new AudioRecorderViewModel(new AudioRecorderViewModel.ConstructorArg { InspectionId = _Item.InspectionId }) { View = view };
			recorder.OnShow();

			recorder.StartRecord();
			Assert.Equal(AudioRecorderState.Recording, recorder.State);
			recorder.StopRecord();
			Assert.Equal(AudioRecorderState.None, recorder.State);
			Assert.Empty(Directory.GetFiles(_Directories.GetMediaRootDirectory()));
			Assert.Equal(0, view.Closed);

			recorder.StartRecord();
			Thread.Sleep(1100);
			recorder.StopRecord();
			Assert.Equal(1, view.Closed);
			var note = DbContext.DB.Table<InspectionItem>().Single(x => x.InspectionId == _Item.InspectionId && x.Id != _Item.Id);
			var audio = DbContext.DB.Table<MediaFile>().Single(x => x.InspectionItemId == note.Id);
			Assert.Equal(MediaFileType.Audio, audio.Type);
			Assert.True(audio.DurationSeconds >= 1);
			Assert.True(File.Exists(Business.MediaFileHelpers.GetFullFilePath(audio)));
			Assert.Equal("Audio note 1", InspectionTypeLogic.GetById(note.InspectionTypeId).Name);

			DbContext.Insert(new InspectionType { Name = "Brake pads" });
			var rename = new AudioRenameViewModel(null, new AudioRenameViewModel.ConstructorArg { AudioMediaFileId = audio.Id, InspectionItemId = note.Id }) { View = view };
			rename.OnShow();
			Assert.Equal("Audio note 1", rename.Filter);
			Assert.Contains(rename.Types, x => x.Caption == "Brake pads");
			rename.Filter = "Brake noise";
			rename.Apply();
			Assert.Equal("Brake noise", InspectionTypeLogic.GetById(InspectionItemLogic.GetById(note.Id).InspectionTypeId).Name);
		}

		[Fact]
		public void Signatures_OneAnInspectionAndKind_ClearedAfterConfirmation_WithTheShopsAgreement()
		{
			AppStateLogic.ApplyRepairShopInfo(new RepairShopInfo { ElectronicSignatureText = "I agree", ElectronicDeliverySignatureText = "Received" }, null);
			IocHelper.RegisterInstance<IDialogInterop>(new Dialogs());
			var bus = new MessageBus();
			bus.Subscribe(new ChangeTechnicianSignatureCommandHandler());
			IocHelper.RegisterInstance<IMessageBus>(bus);
			IocHelper.Register(typeof(IInspectionSignatureQueryService), typeof(IInspectionSignatureQueryService).Assembly.GetType(typeof(IInspectionSignatureQueryService).Namespace + ".InspectionSignatureQueryService"));
			int id = _Item.InspectionId;

			var customer = (SignatureViewModel)IocHelper.Get(typeof(SignatureViewModel), new SignatureViewModelBase<SignatureMediaFile>.ConstructorArg { InspectionId = id });
			var delivery = (DeliverySignatureViewModel)IocHelper.Get(typeof(DeliverySignatureViewModel), new SignatureViewModelBase<DeliverySignatureMediaFile>.ConstructorArg { InspectionId = id });
			var teamMember = (TeamMemberSignatureViewModel)IocHelper.Get(typeof(TeamMemberSignatureViewModel), new SignatureViewModelBase<TeamMemberSignatureMediaFile>.ConstructorArg { InspectionId = id });
			foreach (dynamic signature in new object[] { customer, delivery, teamMember })
			{
				signature.OnShow();
				signature.SetImage(_Directories.GetNewPhotoFileName(), new Rectangle(0, 0, 10, 10));
				signature.SetImage(signature.GetNewImageFileName(), new Rectangle(1, 2, 30, 40));
			}
			Assert.Equal("I agree", customer.AgreementText);
			Assert.Equal("Received", delivery.AgreementText);
			Assert.Single(DbContext.DB.Table<SignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Single(DbContext.DB.Table<DeliverySignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Single(DbContext.DB.Table<TechnicianSignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Single(DbContext.DB.Table<TeamMemberSignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Equal(new Rectangle(1, 2, 30, 40), teamMember.ImageRectangle);

			customer.ShowClearSignatureConfirmationPopup(() => customer.SetImage("", Rectangle.Empty));
			Assert.False(customer.HasSignature);
			Assert.Empty(DbContext.DB.Table<SignatureMediaFile>().Where(x => x.InspectionId == id));
			customer.SetImage(customer.GetNewImageFileName(), new Rectangle(0, 0, 5, 5));
			Assert.Single(DbContext.DB.Table<SignatureMediaFile>().Where(x => x.InspectionId == id));
		}
	}
}
