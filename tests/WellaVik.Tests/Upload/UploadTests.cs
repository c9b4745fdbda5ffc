/*
 * Drive the app's inspection upload end to end against the test server. Each test saves an
 * inspection with one item, a photo and a signature, runs commands on a message bus whose
 * InspectionUploadCommandsHandler does the work, and then checks both the local statuses and what
 * ServerState holds. The constructor registers what start-up would, including a Transport wrapper
 * around RequestHelper that records every request URL and can fake a network failure for the first
 * chunk requests. The chunk size is set to 1000 bytes so that small files split into several
 * chunks, and progress events are collected until Dispose unhooks them.
 */
using System.IO;
using System.Security.Cryptography;
using OrmTest;
using RepairLibrary.DataContract.API.Mobile.New;
using RepairLibrary.DataContract.API.Mobile.New.UploadedFile;
using WellaVik.Business;
using WellaVik.Business.Synchronization.CommandStack.Handlers;
using WellaVik.Business.Synchronization.CommandStack.Messages.Commands;
using WellaVik.Common.Drawings;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.Tests.Data;
using WellaVik.Tests.Notifications;
using WellaVik.Stubs.Server;
using WellaVik.Tests.Server;
using WellaVik.WcfClient.Common;
using Xunit;

namespace WellaVik.Tests.Upload
{
	/// <summary>
	/// Being in the Database collection keeps this class from running in parallel with the other
	/// classes of that collection.
	/// </summary>
	[Collection("Database")]
	public class UploadTests : IClassFixture<ServerFixture>, IDisposable
	{
		/// <summary>The app's transport, but the first FailChunks chunks find no network.</summary>
		class Transport : IRequestHelper
		{
			readonly IRequestHelper _Inner;
			/// <summary>
			/// Number of chunk requests still to fail; each faked failure lowers it by one.
			/// </summary>
			public int FailChunks;
			/// <summary>
			/// Every requested URL in call order, including the ones that were made to fail.
			/// </summary>
			public readonly List<string> Urls = new List<string>();

			public Transport(IRequestHelper inner) => _Inner = inner;

			/// <summary>
			/// Events forward to the inner helper, so subscribers hear the real ones.
			/// </summary>
			public event EventHandler<ApiVersionMismatchEventArgs> ApiVersionMismatchReceived { add => _Inner.ApiVersionMismatchReceived += value; remove => _Inner.ApiVersionMismatchReceived -= value; }
			public event EventHandler InactiveShopErrorCodeReturned { add => _Inner.InactiveShopErrorCodeReturned += value; remove => _Inner.InactiveShopErrorCodeReturned -= value; }

			public T Request<T>(string baseUrl, string url, Action<Stream> writePostContent, string postContent, bool forcePost = false, bool canAbort = false, int requestTimeout = 100000) where T : class, new()
			{
				Urls.Add(url);
				// The FailChunks > 0 check keeps the post-decrement from pushing the counter below
				// zero; with FailChunks = 2, the first two chunk requests fail and the third goes
				// through.
				if (url.StartsWith("UploadFileChunk") && FailChunks > 0 && FailChunks-- > 0)
					return (T)(object)new MobileApiResult { ErrorCode = MobileApiErrorCode.NoInternetConnection };
				return _Inner.Request<T>(baseUrl, url, writePostContent, postContent, forcePost, canAbort, requestTimeout);
			}

			public void StopResponseWaitingForAbortableRequest() => _Inner.StopResponseWaitingForAbortableRequest();
		}

		readonly ServerFixture _Server;
		readonly MessageBus _Bus = new MessageBus();
		readonly Transport _Transport;
		readonly List<UploadProgressChangedEventArgs> _Progress = new List<UploadProgressChangedEventArgs>();
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own fresh temporary
		/// folder.
		/// </summary>
		readonly string _Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wellavik-upload-" + Guid.NewGuid().ToString("N"))).FullName;
		Inspection _Inspection;
		InspectionItem _Item;
		MediaFile _Photo;
		SignatureMediaFile _Signature;

		/// <summary>
		/// What the start-up makes for the upload: the transport, the runner, the bus with the handler.
		/// </summary>
		public UploadTests(ServerFixture server)
		{
			_Server = server;
			DbContext.Initialize(new DatabaseTests.TempDirectoryProvider());
			IocHelper.RegisterInstance<IMessageBus>(_Bus);
			IocHelper.RegisterInstance<IBackgroundThreadRunner>(new CoreSetup.InlineRunner());
			CoreSetup.RegisterGoProLogic();
			IocHelper.RegisterInstance<WellaVik.WcfClient.Common.IAppInfo>(server.AppInfo);
			IocHelper.RegisterInstance<ISerializer>(new JsonSerializerImplementation());
			// Replaces the fixture's IRequestHelper registration with the wrapping Transport, so
			// upload code that resolves it passes through the failure hook and the URL log.
			IocHelper.RegisterInstance<IRequestHelper>(_Transport = new Transport(new RequestHelper(new JsonSerializerImplementation(), server.AppInfo)));
			// With 1000-byte chunks, the 2500-byte photo takes three chunk requests (1000, 1000,
			// 500) and the 1200-byte signature takes two (1000, 200).
			AppStateLogic.Instance.FileChunkSize = 1000;
			_Bus.Subscribe(IocHelper.Get<InspectionUploadCommandsHandler>());
			// The event is static, so it must be unhooked in Dispose, or later tests would keep
			// adding to this instance's list.
			InspectionUploadLogic.UploadProgressChanged += OnProgress;
		}

		public void Dispose()
		{
			InspectionUploadLogic.UploadProgressChanged -= OnProgress;
		}

		void OnProgress(object sender, UploadProgressChangedEventArgs e) => _Progress.Add(e);

		string WriteFile(int size)
		{
			var path = Path.Combine(_Folder, Guid.NewGuid() + ".jpg");
			// The content is deterministic (each byte is its index times 7, truncated to a byte),
			// so uploaded bytes can be compared with the file on disk.
			File.WriteAllBytes(path, Enumerable.Range(0, size).Select(x => (byte)(x * 7)).ToArray());
			return path;
		}

		void CreateInspection(string roNumber)
		{
			_Inspection = new Inspection { RoNumber = roNumber, Vin = "WVWZZZ1JZXW000001", Plates = "ABC-123" };
			InspectionLogic.Save(_Inspection);
			var type = new InspectionType { Name = "Frenos delanteros", ServerId = 7 };
			InspectionTypeLogic.Save(type);
			// Red priority; the first test expects the server to receive it as Urgent.
			_Item = InspectionItemLogic.Create(_Inspection.Id, type.Id, InspectionItemPriority.Red);
			_Photo = MediaFileLogic.Create(_Item, MediaFileType.Photo, WriteFile(2500), true);
			_Signature = SignatureMediaFileLogic.CreateForInspection(_Inspection.Id, WriteFile(1200), new Rectangle(0, 0, 40, 20));
		}

		/// <summary>
		/// Reads the inspection again to get its current RO number, which the upload may have set;
		/// Single throws unless exactly one form matches.
		/// </summary>
		UploadedForm Form => _Server.State.Forms.Single(x => x.RepairOrderNumber == InspectionLogic.GetById(_Inspection.Id).RoNumber);

		List<StoredFile> FilesOfForm(UploadedForm form)
		{
			// A file belongs to the form either through the id of one of its repairs or directly
			// through the RO number.
			var repairs = _Server.State.Repairs.Where(x => x.RepairOrderNumber == form.RepairOrderNumber).Select(x => (int?)x.RepairId).ToList();
			return _Server.State.Files.Where(x => repairs.Contains(x.RepairId) || x.RepairOrderNumber == form.RepairOrderNumber).ToList();
		}

		[Fact]
		public void InspectionWithItemPhotoAndSignature_IsUploadedThroughTheBus_InChunks_UnderTheRoNumberTheServerGave()
		{
			// A null RO number leaves the server to assign one, which must be reported exactly
			// once through RoNumberByServerChanged.
			CreateInspection(null);
			var roChanges = new List<string>();
			EventHandler<RoNumberByServerChangedEventArgs> onRo = (s, e) => roChanges.Add(e.RoNumber);
			InspectionUploadLogic.RoNumberByServerChanged += onRo;
			// The handler is on a static event, so it is removed in finally even if Run throws.
			try
			{
				_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));
			}
			finally
			{
				InspectionUploadLogic.RoNumberByServerChanged -= onRo;
			}

			var inspection = InspectionLogic.GetById(_Inspection.Id);
			Assert.Equal(InspectionStatus.Sent, inspection.Status);
			Assert.False(string.IsNullOrEmpty(inspection.RoNumber));
			Assert.Equal(new[] { inspection.RoNumber }, roChanges);
			var item = InspectionItemLogic.GetById(_Item.Id);
			Assert.Equal(InspectionSubnodeStatus.Uploaded, item.UploadStatus);
			// The item counts as uploaded, yet its work status stays NotStarted.
			Assert.Equal(InspectionItemStatus.NotStarted, item.Status);
			Assert.Equal(MediaFileStatus.Uploaded, MediaFileLogic.GetById(_Photo.Id).Status);
			Assert.Equal(MediaFileStatus.Uploaded, SignatureMediaFileLogic.GetForInspection(_Inspection.Id).Status);

			var form = Form;
			Assert.Equal("ABC-123", form.Details.Plates);
			var repair = _Server.State.Repairs.Single(x => x.RepairOrderNumber == form.RepairOrderNumber);
			Assert.Equal("Frenos delanteros", repair.Start.InspectionItemName);
			Assert.Equal(PriorityLevel.Urgent, repair.Start.PriorityLevel);
			// The repair counts only the photo; the signature is stored apart from it.
			Assert.Equal(1, repair.Details.MediaFileCount);
			var files = FilesOfForm(form);
			Assert.Equal(File.ReadAllBytes(MediaFileHelpers.GetFullFilePath(_Photo)), files.Single(x => x.File is UploadedImage i && i.RepairId == repair.RepairId).Content);
			Assert.Equal(1200, files.Single(x => x.File is UploadedSignature).Content.Length);
			// 2500 bytes in chunks of 1000, 1200 bytes in two.
			Assert.Equal(5, _Transport.Urls.Count(x => x.StartsWith("UploadFileChunk")));

			var percentages = _Progress.Where(x => x.UploadPercentage.HasValue).Select(x => x.UploadPercentage.Value).ToList();
			// Comparing with the sorted copy checks that the percentages never go down.
			Assert.Equal(percentages.OrderBy(x => x), percentages);
			Assert.Equal(UploadProgressChangeAction.InspectionUploadSucceed, _Progress.Last().Action);
			Assert.Equal(100, percentages.Last());
		}

		[Fact]
		public void StoppedUpload_IsStopped_AndQueuedAgainGoesOnWithoutSendingThePhotoTwice()
		{
			CreateInspection("STOP-1");
			EventHandler<UploadProgressChangedEventArgs> stop = (s, e) =>
			{
				// Stops the upload as soon as the first media file is uploaded, which leaves the
				// photo sent and the signature still Local.
				if (e.Action == UploadProgressChangeAction.MediaFileUploaded)
					_Bus.Run(new StopUploadInspectionCommand(e.InspectionId));
			};
			InspectionUploadLogic.UploadProgressChanged += stop;
			try
			{
				_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));
			}
			finally
			{
				InspectionUploadLogic.UploadProgressChanged -= stop;
			}

			Assert.Equal(InspectionStatus.Stopped, InspectionLogic.GetById(_Inspection.Id).Status);
			Assert.Equal(MediaFileStatus.Uploaded, MediaFileLogic.GetById(_Photo.Id).Status);
			Assert.Equal(MediaFileStatus.Local, SignatureMediaFileLogic.GetForInspection(_Inspection.Id).Status);
			// The stopped run created the form on the server but never sent its details.
			Assert.Null(Form.Details);
			Assert.Single(FilesOfForm(Form));

			// Clears the log so that only the chunks of the second run are counted.
			_Transport.Urls.Clear();
			_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));

			Assert.Equal(InspectionStatus.Sent, InspectionLogic.GetById(_Inspection.Id).Status);
			Assert.Equal(2, FilesOfForm(Form).Count);
			Assert.NotNull(Form.Details);
			// Two chunks for the 1200-byte signature alone, so the photo was not sent again.
			Assert.Equal(2, _Transport.Urls.Count(x => x.StartsWith("UploadFileChunk")));
		}

		[Fact]
		public void FailedFile_IsTriedAgain_ThenFailsTheUpload_AndTheNextUploadSendsIt()
		{
			CreateInspection("FAIL-1");
			// One failed chunk is tried again, and this first upload still succeeds.
			_Transport.FailChunks = 1;
			_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));
			Assert.Equal(InspectionStatus.Sent, InspectionLogic.GetById(_Inspection.Id).Status);

			// A second photo of 1500 bytes, which needs two chunks on the next upload.
			_Photo = MediaFileLogic.Create(_Item, MediaFileType.Photo, WriteFile(1500), true);
			// Two failures in a row make the retry of this file fail too, so the whole upload
			// fails.
			_Transport.FailChunks = 2;
			_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));

			Assert.Equal(InspectionStatus.Failed, InspectionLogic.GetById(_Inspection.Id).Status);
			Assert.Equal(MediaFileStatus.UploadFailed, MediaFileLogic.GetById(_Photo.Id).Status);
			Assert.Equal(InspectionSubnodeStatus.Failed, InspectionItemLogic.GetById(_Item.Id).UploadStatus);
			Assert.Equal(UploadProgressChangeAction.InspectionUploadFailed, _Progress.Last().Action);

			// FailChunks is back to zero here, so this run sends the photo that failed.
			_Bus.Run(new EnqueueInspectionCommand(_Inspection.Id));

			Assert.Equal(InspectionStatus.Sent, InspectionLogic.GetById(_Inspection.Id).Status);
			Assert.Equal(MediaFileStatus.Uploaded, MediaFileLogic.GetById(_Photo.Id).Status);
			Assert.Equal(2, _Server.State.Repairs.Single(x => x.RepairOrderNumber == "FAIL-1").Details.MediaFileCount);
			// Three files: the two photos and the signature.
			Assert.Equal(3, FilesOfForm(Form).Count);
		}

		[Fact]
		public void FileWithAWrongChecksum_IsRefused_AndWithTheMd5OfItsContentIsStored()
		{
			// Calls the server's client directly, without the app's upload logic, so the chunks
			// and the checksum can be set by hand.
			var client = new CM4LibraryMobileClient();
			client.UploadInspectionFormStart(new UploadInspectionFormStartInfo { RepairOrderNumber = "SUM-1" });
			var repairId = client.UploadInspectionItemStart(new UploadInspectionItemStartInfo { RepairKey = Guid.NewGuid(), RepairOrderNumber = "SUM-1" }).RepairId;
			var content = new byte[] { 1, 2, 3, 4, 5 };

			UploadFileCompleteResult Send(string checkSum)
			{
				// A new file key on each call, so the refused attempt leaves nothing behind for
				// the next one.
				var key = Guid.NewGuid();
				client.UploadFileStart(new UploadFileStartInfo { FileKey = key });
				// Two chunks: 3 bytes at offset 0, then the last 2 bytes at offset 3.
				client.UploadFileChunk(key, 0, content, 3);
				client.UploadFileChunk(key, 3, content.Skip(3).ToArray(), 2);
				return client.UploadFileComplete(new UploadFileCompleteInfo { FileKey = key, FileId = 1, CheckSum = checkSum, File = new UploadedImage { RepairId = repairId } });
			}

			// The MD5 of only the first three bytes does not match the five bytes sent, so the
			// file is refused and nothing is stored for the repair.
			Assert.Equal(MobileApiErrorCode.InvalidData, Send(InspectionUploadLogic.ToHex(MD5.HashData(new byte[] { 1, 2, 3 }))).ErrorCode);
			Assert.DoesNotContain(_Server.State.Files, x => x.RepairId == repairId);

			// The hex MD5 of all five bytes matches, so the file is stored with size 5 and the
			// same content.
			var stored = Send(InspectionUploadLogic.ToHex(MD5.HashData(content)));
			Assert.Equal(MobileApiErrorCode.Success, stored.ErrorCode);
			Assert.Equal(5, stored.FileSize);
			Assert.Equal(content, _Server.State.Files.Single(x => x.Id == stored.Id).Content);
		}
	}
}
