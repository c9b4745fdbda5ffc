/*
 * Tests the signature capture and audio recording view models against a database in a temporary
 * folder made per instance. The constructor saves one inspection with one item on it, and both
 * tests pass that item's inspection id to the view models. With its queue set, the runner holds
 * background work until the test drains the queue, so UI calls can be placed between a start and
 * its background part.
 */
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using WellaVik.Business.Inspections.CommandStack.Handlers.Inspections.Media;
using WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media;
using WellaVik.Common.Drawings;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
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
			/// <summary>
			/// A new random folder for every instance, so each test gets its own data and media
			/// files.
			/// </summary>
			readonly string _Root = Path.Combine(Path.GetTempPath(), "wellavik-media-" + Guid.NewGuid().ToString("N"));
			public string GetDataRootDirectory() => Path.Combine(_Root, "data");
			/// <summary>
			/// CreateDirectory returns the folder even if it already exists, so every new file name
			/// points into an existing media folder.
			/// </summary>
			public string GetMediaRootDirectory() => Directory.CreateDirectory(Path.Combine(_Root, "media")).FullName;
			public string GetNewPhotoFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".jpg");
			public string GetNewVideoFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".mp4");
			public string GetNewAudioFileName() => Path.Combine(GetMediaRootDirectory(), Guid.NewGuid() + ".m4a");
			public void CleanTemporaryDirectory() { }
		}

		/// <summary>Runs at once, or (Queued set) keeps background actions for the test to run; delayed actions are left out.</summary>
		class Runner : IBackgroundThreadRunner
		{
			public Queue<Action> Queued;
			public void RunOnUiThread(Action action, string caller = null) => action();
			/// <summary>
			/// With Queued set, nothing runs until the test dequeues it; when it is null, the
			/// action runs at once on the calling thread.
			/// </summary>
			public void RunOnBackgroundThread(Action action, string caller = null) { if (Queued != null) Queued.Enqueue(action); else action(); }
			public void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller) { }
		}

		class Recorder : IAudioRecorder
		{
			public void Start(string fileName) { }
			public void Stop() { }
		}

		class View : IView
		{
			/// <summary>
			/// Counts Close calls so the cancel test can tell one close from two.
			/// </summary>
			public int Closes;
			public void RefreshScreen() { }
			public void Close(bool goToMainScreen = false) => Closes++;
		}

		readonly Directories _Directories = new Directories();
		/// <summary>
		/// Filled in and saved by the constructor; its InspectionId is the only link the tests use.
		/// </summary>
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
		public void DeliveryAndTeamMemberSignatures_OneAnInspectionAndKind_WithTheShopsAgreement()
		{
			// Sets the delivery agreement text that the delivery view model must show as
			// AgreementText.
			AppStateLogic.ApplyRepairShopInfo(new RepairShopInfo { ElectronicDeliverySignatureText = "Received" }, null);
			var bus = new MessageBus();
			bus.Subscribe(new ChangeTechnicianSignatureCommandHandler());
			IocHelper.RegisterInstance<IMessageBus>(bus);
			// The implementation type name is built from the interface's namespace.
			// Assembly.GetType returns null when no such class exists there.
			IocHelper.Register(typeof(IInspectionSignatureQueryService), typeof(IInspectionSignatureQueryService).Assembly.GetType(typeof(IInspectionSignatureQueryService).Namespace + ".InspectionSignatureQueryService"));
			int id = _Item.InspectionId;

			var delivery = (DeliverySignatureViewModel)IocHelper.Get(typeof(DeliverySignatureViewModel), new SignatureViewModelBase<DeliverySignatureMediaFile>.ConstructorArg { InspectionId = id });
			var teamMember = (TeamMemberSignatureViewModel)IocHelper.Get(typeof(TeamMemberSignatureViewModel), new SignatureViewModelBase<TeamMemberSignatureMediaFile>.ConstructorArg { InspectionId = id });
			// dynamic lets one loop call the same members on two view models whose base class is
			// generic over different media file types.
			foreach (dynamic signature in new object[] { delivery, teamMember })
			{
				signature.OnShow();
				signature.SetImage(_Directories.GetNewPhotoFileName(), new Rectangle(0, 0, 10, 10));
				// The second image must replace the first rather than add a row. The Single checks
				// on each table below confirm this for the inspection, and the rectangle must be
				// the second one.
				signature.SetImage(signature.GetNewImageFileName(), new Rectangle(1, 2, 30, 40));
			}
			Assert.Equal("Received", delivery.AgreementText);
			Assert.Single(DbContext.DB.Table<DeliverySignatureMediaFile>().Where(x => x.InspectionId == id));
			// The technician table must also hold exactly one row for the inspection; the only
			// handler on the bus is the technician signature one.
			Assert.Single(DbContext.DB.Table<TechnicianSignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Single(DbContext.DB.Table<TeamMemberSignatureMediaFile>().Where(x => x.InspectionId == id));
			Assert.Equal(new Rectangle(1, 2, 30, 40), teamMember.ImageRectangle);
		}

		[Fact]
		public void AudioRecordingCanceledWhileItStarts_ClosesTheRecorderOnce()
		{
			// Holding background work lets StartRecord and CancelRecord both run before any of it
			// does, which is the overlap the test is about.
			var runner = new Runner { Queued = new Queue<Action>() };
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(runner);
			IocHelper.RegisterInstance<IAudioRecorder>(new Recorder());
			var view = new View();
			var recorder = (AudioRecorderViewModel)IocHelper.Get(typeof(AudioRecorderViewModel), new AudioRecorderViewModel.ConstructorArg { InspectionId = _Item.InspectionId });
			recorder.View = view;

			recorder.StartRecord();
			recorder.CancelRecord();
			// The count is read after each action, so work queued by a queued action also runs, in
			// order.
			while (runner.Queued.Count > 0)
				runner.Queued.Dequeue()();

			// The view must close exactly once, though both the cancel and the start have run.
			Assert.Equal(1, view.Closes);
		}

	}
}
