/*
 * Runs inspection uploads on a single background worker and reports them through static events.
 * Enqueue and Stop change the queue and flags under _Locker, and ProcessQueue hands each dequeued
 * inspection to Upload. Upload builds a progress tree weighted by bytes and requests, then walks
 * it with StartForm, UploadItem or UploadFile per node, and finally CompleteForm. A stop travels
 * up as OperationCanceledException from ThrowIfStopped, and a server error as
 * UploadFailedException from Check. Each level marks its node's state and rethrows, and Upload
 * turns the outcome into the inspection's status.
 */
using System.IO;
using System.Security.Cryptography;
using RepairLibrary.DataContract.API.Mobile.New;
using RepairLibrary.DataContract.API.Mobile.New.UploadedFile;
using RepairLibrary.DataContract.API.Mobile.New.UploadedFile.ImageOverlay;
using WellaVik.Business;
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.Logic;
using WellaVik.Business.Logic.Inspections.Estimates;
using WellaVik.Business.Logic.Inspections.Media;
using WellaVik.Common.Constants;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.DataContract.Api.Mobile;
using WellaVik.DataContract.WebApi.OrderTypes.Dto;
using WellaVik.WcfClient.Common;
using DtoComment = RepairLibrary.DataContract.API.Mobile.New.InspectionItemComment;
using DtoContact = RepairLibrary.DataContract.API.Mobile.New.ConsumerContact;

namespace OrmTest
{
	/// <summary>
	/// The upload queue: one inspection at a time, on a background thread, goes to the server as form
	/// start, then for each item its start, its media files and its completion, then the signatures,
	/// then the form completion. Files go in chunks of the server's FileChunkSize with the MD5 of their
	/// content. What the server has (items, files) is kept, so a stopped or failed upload goes on where
	/// it ended when the inspection is queued again.
	/// </summary>
	public static class InspectionUploadLogic
	{
		/// <summary>
		/// Weight of a request without file content in the progress tree.
		/// </summary>
		const long StepWeight = 1024;
		/// <summary>
		/// Total tries per file, so one retry after a failure; a stop is never retried.
		/// </summary>
		const int FileAttempts = 2;

		/// <summary>
		/// Guards the queue, the current id and both flags, so Enqueue, Stop and the worker agree
		/// on where an inspection is.
		/// </summary>
		static readonly object _Locker = new object();
		/// <summary>
		/// First in, first out: the worker always takes index 0.
		/// </summary>
		static readonly List<int> _Queue = new List<int>();
		static int? _CurrentInspectionId;
		/// <summary>
		/// Set by Stop only for the inspection in progress, and cleared when the worker takes the
		/// next one, so a stop never carries over to another inspection.
		/// </summary>
		static bool _StopRequested;
		/// <summary>
		/// True from the moment Enqueue decides to start a worker until that worker finds the queue
		/// empty. This keeps at most one worker running.
		/// </summary>
		static bool _IsRunning;

		/// <summary>
		/// Raised with a null sender on the raising thread: the caller's thread for Enqueue and
		/// Stop, the worker's thread during an upload.
		/// </summary>
		public static event EventHandler<UploadProgressChangedEventArgs> UploadProgressChanged;
		public static event EventHandler<RoNumberByServerChangedEventArgs> RoNumberByServerChanged;
		public static event EventHandler<UploadRoNumberErrorEventArgs> UploadRoNumberError;

		/// <summary>
		/// Queues the inspection (a sent one for a resend) and starts the queue if it is idle; one
		/// already queued or uploading stays as it is.
		/// </summary>
		public static void Enqueue(int inspectionId)
		{
			var inspection = InspectionLogic.GetById(inspectionId);
			if (inspection == null)
				return;

			lock (_Locker)
			{
				// The duplicate check and the add share one lock, so two calls for the same id
				// cannot both queue it.
				if (_Queue.Contains(inspectionId) || _CurrentInspectionId == inspectionId)
					return;
				_Queue.Add(inspectionId);
			}
			// A resend keeps its resend status; Upload later reads it to choose Resending and to
			// send already-uploaded items again.
			var wasSent = inspection.Status == InspectionStatus.Sent || inspection.Status == InspectionStatus.InqueueResend || inspection.Status == InspectionStatus.Resending;
			SetStatus(inspection, wasSent ? InspectionStatus.InqueueResend : InspectionStatus.Inqueue);

			lock (_Locker)
			{
				// A running worker will reach the new id, so only an idle queue makes this call
				// the starter.
				if (_IsRunning)
					return;
				_IsRunning = true;
			}
			// A platform runner from the IoC container is preferred; without one, the loop runs on
			// the thread pool.
			var runner = IocHelper.Get<IBackgroundThreadRunner>();
			if (runner != null)
				runner.RunOnBackgroundThread(ProcessQueue);
			else
				Task.Run(ProcessQueue);
		}

		/// <summary>
		/// A queued inspection leaves the queue; the one uploading stops after the request under way
		/// (a chunk is aborted). Either is then Stopped, and queuing it again resumes it.
		/// </summary>
		public static void Stop(int inspectionId)
		{
			bool wasQueued, isCurrent;
			lock (_Locker)
			{
				wasQueued = _Queue.Remove(inspectionId);
				// An id cannot be both queued and current, because ProcessQueue removes it from
				// the queue as it makes it current.
				isCurrent = !wasQueued && _CurrentInspectionId == inspectionId;
				// Using |= keeps a stop that was already requested for the current inspection.
				_StopRequested |= isCurrent;
			}
			if (wasQueued)
			{
				var inspection = InspectionLogic.GetById(inspectionId);
				SetStatus(inspection, InspectionStatus.Stopped);
				Raise(UploadProgressChangeAction.InspectionUploadStopped, inspection);
			}
			else if (isCurrent)
			{
				// Cuts short a request waiting for its answer, so the worker reaches
				// ThrowIfStopped sooner. Upload, not this method, then sets Stopped.
				IocHelper.Get<IRequestHelper>()?.StopResponseWaitingForAbortableRequest();
			}
		}

		static void ProcessQueue()
		{
			while (true)
			{
				int inspectionId;
				lock (_Locker)
				{
					// _IsRunning is cleared in the same lock as the empty check, so an Enqueue
					// arriving afterwards starts a new worker instead of leaving its id unserved.
					if (_Queue.Count == 0)
					{
						_IsRunning = false;
						return;
					}
					inspectionId = _Queue[0];
					_Queue.RemoveAt(0);
					_CurrentInspectionId = inspectionId;
					// Reset for each inspection, so a stop aimed at the previous one cannot cancel
					// this one.
					_StopRequested = false;
				}
				try
				{
					Upload(InspectionLogic.GetById(inspectionId));
				}
				finally
				{
					// The finally clears the current id however Upload ends, so later Enqueue and
					// Stop calls no longer treat it as in progress.
					lock (_Locker)
					{
						_CurrentInspectionId = null;
					}
				}
			}
		}

		#region One inspection

		/// <summary>
		/// One node of the progress tree: the root (the inspection), an item node with Item set, or
		/// a file node with File and FullPath. A file weighs its byte length and a request weighs
		/// StepWeight; WeightProcessed and State feed GetProcessingPercents.
		/// </summary>
		class UploadNode : IProcessableTreeNode
		{
			public readonly List<UploadNode> Nodes = new List<UploadNode>();
			public InspectionItem Item;
			public MediaFileBase File;
			public string FullPath;

			public IEnumerable<IProcessableTreeNode> Children => Nodes;
			public long ProcessingWeight { get; set; }
			public ProcessingNodeState State { get; set; }
			public long WeightProcessed { get; set; }
		}

		/// <summary>
		/// Thrown by Check and by the size check after a file. Unlike OperationCanceledException,
		/// it ends in a Failed status, and UploadFile retries it.
		/// </summary>
		class UploadFailedException : Exception
		{
			public UploadFailedException(string message) : base(message)
			{
			}
		}

		static void Upload(Inspection inspection)
		{
			if (inspection == null)
				return;

			// Read before SetStatus below overwrites the status.
			var isResend = inspection.Status == InspectionStatus.InqueueResend;
			SetStatus(inspection, isResend ? InspectionStatus.Resending : InspectionStatus.Sending);
			var root = BuildTree(inspection);
			var client = new CM4LibraryMobileClient();
			try
			{
				root.State = ProcessingNodeState.Processing;
				StartForm(client, inspection);
				// Once the form has started, it counts as half of the root's own weight.
				root.WeightProcessed = StepWeight / 2;
				// The root's children are the item nodes first, then the signature file nodes.
				// Signatures have no repair, so 0 is passed for them.
				foreach (var node in root.Nodes)
				{
					if (node.Item != null)
						UploadItem(client, inspection, root, node, isResend);
					else
						UploadFile(client, inspection, root, node, 0);
				}
				CompleteForm(client, inspection);
				root.State = ProcessingNodeState.Processed;
				SetStatus(inspection, InspectionStatus.Sent);
				AppStateLogic.Instance.SuccessfullySentInspectionsCount++;
				AppStateLogic.Save();
				Raise(UploadProgressChangeAction.InspectionUploadSucceed, inspection, percentage: 100);
			}
			catch (OperationCanceledException)
			{
				root.State = ProcessingNodeState.Aborted;
				SetStatus(inspection, InspectionStatus.Stopped);
				Raise(UploadProgressChangeAction.InspectionUploadStopped, inspection);
			}
			catch (Exception ex)
			{
				LogHelper.WarnException("Upload of inspection " + inspection.Id + " failed", ex);
				root.State = ProcessingNodeState.Failed;
				SetStatus(inspection, InspectionStatus.Failed);
				Raise(UploadProgressChangeAction.InspectionUploadFailed, inspection);
			}
		}

		/// <summary>
		/// The inspection, its items with their media files, then its signatures; files already on the
		/// server count as processed, files missing on disk are skipped (Error).
		/// </summary>
		static UploadNode BuildTree(Inspection inspection)
		{
			// Items and files are read in Id order. This fixes the upload order and, for files,
			// agrees with the OrderNumber that Describe computes.
			var root = new UploadNode { ProcessingWeight = StepWeight };
			List<InspectionItem> items;
			lock (DbContext.Locker)
			{
				items = DbContext.DB.Table<InspectionItem>().Where(x => x.InspectionId == inspection.Id).OrderBy(x => x.Id).ToList();
			}
			foreach (var item in items)
			{
				var itemNode = new UploadNode { Item = item, ProcessingWeight = StepWeight };
				List<MediaFile> files;
				lock (DbContext.Locker)
				{
					files = DbContext.DB.Table<MediaFile>().Where(x => x.InspectionItemId == item.Id).OrderBy(x => x.Id).ToList();
				}
				// FileNode returns null for statuses it does not handle, and those files are left
				// out of the tree.
				itemNode.Nodes.AddRange(files.Select(FileNode).Where(x => x != null));
				root.Nodes.Add(itemNode);
			}
			var signatures = new MediaFileBase[]
			{
				SignatureMediaFileLogic.GetForInspection(inspection.Id),
				DeliverySignatureMediaFileLogic.GetForInspection(inspection.Id),
				TechnicianSignatureMediaFileLogic.GetForInspection(inspection.Id)
			};
			// Signature kinds that the inspection lacks are dropped before FileNode reads their
			// fields.
			root.Nodes.AddRange(signatures.Where(x => x != null).Select(FileNode).Where(x => x != null));
			return root;
		}

		static UploadNode FileNode(MediaFileBase file)
		{
			var node = new UploadNode { File = file, FullPath = MediaFileHelpers.GetFullFilePath(file) };
			// Waiting statuses become upload candidates weighted by size, so a 2,048-byte file
			// weighs twice one request. Uploaded files count as already done. Any status not
			// listed here, such as Error, excludes the file.
			switch (file.Status)
			{
				case MediaFileStatus.Local:
				case MediaFileStatus.ReadyForUpload:
				case MediaFileStatus.ForcedUploadMarked:
				case MediaFileStatus.UploadFailed:
				case MediaFileStatus.UploadStopped:
					if (node.FullPath == null || !File.Exists(node.FullPath))
					{
						// UploadFile later turns Skip into the Error status, so a missing file
						// does not fail the upload.
						node.State = ProcessingNodeState.Skip;
						return node;
					}
					node.ProcessingWeight = new FileInfo(node.FullPath).Length;
					return node;
				case MediaFileStatus.Uploaded:
					node.State = ProcessingNodeState.Processed;
					return node;
				default:
					return null;
			}
		}

		static void StartForm(CM4LibraryMobileClient client, Inspection inspection)
		{
			// A locally edited RO number is sent as a rename: the old number names the order and
			// the current one is the update. For example, old A1 and current B2 sends A1 with
			// update B2, while a null old number sends the current one with no update.
			var renamed = !string.IsNullOrEmpty(inspection.OldRoNumber) && inspection.OldRoNumber != inspection.RoNumber;
			var result = client.UploadInspectionFormStart(new UploadInspectionFormStartInfo
			{
				RepairOrderNumber = renamed ? inspection.OldRoNumber : inspection.RoNumber,
				UpdatedRepairOrderNumber = renamed ? inspection.RoNumber : null,
				CmosAppointmentID = inspection.CmosAppointmentId,
				Vin = inspection.Vin,
				DefaultPriorityLevel = ToPriorityLevel(UserSettingsLogic.Instance.DefaultPriorityForUnselectedItems)
			});
			// Each request is followed by this check, so a stop asked for during a call cancels
			// before its answer is used.
			ThrowIfStopped();
			// Error codes other than a lost connection are reported to UploadRoNumberError before
			// Check throws; a null result is left to Check.
			if (result != null && result.ErrorCode != MobileApiErrorCode.Success && result.ErrorCode != MobileApiErrorCode.NoInternetConnection)
				UploadRoNumberError?.Invoke(null, new UploadRoNumberErrorEventArgs(inspection.Id, inspection, result.ErrorCode));
			Check(result, "form start");

			// The server's number replaces the local one. The rename is then cleared and the start
			// is recorded as complete.
			var roNumber = result.RepairOrderNumber;
			var changed = roNumber != inspection.RoNumber;
			inspection.RoNumber = roNumber;
			inspection.OldRoNumber = null;
			inspection.IsUploadStartComplete = true;
			InspectionLogic.Save(inspection);
			if (changed)
			{
				RoNumberByServerChanged?.Invoke(null, new RoNumberByServerChangedEventArgs(inspection.Id, inspection, roNumber));
				Raise(UploadProgressChangeAction.RoNumberChanged, inspection);
			}
		}

		static void UploadItem(CM4LibraryMobileClient client, Inspection inspection, UploadNode root, UploadNode node, bool isResend)
		{
			var item = node.Item;
			var pending = node.Nodes.Where(x => x.State == ProcessingNodeState.None).ToList();
			// An item already uploaded with no file still pending is left as it is, except on a
			// resend, which sends every item again.
			if (item.UploadStatus == InspectionSubnodeStatus.Uploaded && pending.Count == 0 && !isResend)
			{
				node.State = ProcessingNodeState.Processed;
				return;
			}

			node.State = ProcessingNodeState.Processing;
			try
			{
				// The repair key is created once and saved before the request, so later attempts
				// for this item send the same key.
				if (item.RepairKey == Guid.Empty)
				{
					item.RepairKey = Guid.NewGuid();
					InspectionItemLogic.Save(item);
				}
				var type = InspectionTypeLogic.GetById(item.InspectionTypeId);
				List<InspectionItemJob> jobs;
				lock (DbContext.Locker)
				{
					jobs = DbContext.DB.Table<InspectionItemJob>().Where(x => x.InspectionItemId == item.Id).ToList();
				}
				ThrowIfStopped();
				// RepairTypeId and the name are null when the item's type is not found locally.
				var start = client.UploadInspectionItemStart(new UploadInspectionItemStartInfo
				{
					RepairKey = item.RepairKey,
					RepairOrderNumber = inspection.RoNumber,
					RepairTypeId = type?.ServerId,
					PriorityLevel = ToPriorityLevel(item.Priority),
					InspectionItemName = type?.Name,
					MobileApplicationVersion = IocHelper.Get<IAppInfo>()?.ApplicationVersion,
					ItemJobIds = jobs.Select(x => x.SelectedJobId).ToList()
				});
				ThrowIfStopped();
				Check(start, "item start");
				// After item start, the item is credited half of its own weight.
				node.WeightProcessed = StepWeight / 2;

				// Every file goes to the repair id that the server gave this item. Files already
				// done or skipped are handled inside UploadFile.
				foreach (var fileNode in node.Nodes)
					UploadFile(client, inspection, root, fileNode, start.RepairId);

				ThrowIfStopped();
				var parts = InspectionItemPartsInfoLoigc.GetForInspectionItem(item.Id);
				// MediaFileCount counts files Processed in the tree, which includes those uploaded
				// earlier and leaves out skipped ones.
				var complete = client.UploadInspectionItemComplete(new UploadInspectionItemCompleteInfo
				{
					RepairId = start.RepairId,
					MediaFileCount = node.Nodes.Count(x => x.State == ProcessingNodeState.Processed),
					CommentList = InspectionItemCommentLogic.GetByInspectionItemId(item.Id)
						.Select(x => new DtoComment { Id = x.ServerTemplateId, Text = x.Text, Parameter = x.ParameterValue }).ToList(),
					PartsQuantity = parts?.PartsQuantity,
					PartsPrice = parts?.PartsPrice,
					LaborPrice = parts?.LaborPrice,
					LaborTime = parts?.LaborTime
				});
				ThrowIfStopped();
				Check(complete, "item complete");

				foreach (var job in jobs)
				{
					job.UploadStatus = InspectionSubnodeStatus.Uploaded;
					InspectionItemJobLogic.Save(job);
				}
				item.UploadStatus = InspectionSubnodeStatus.Uploaded;
				// An item sent is on the server's repair order: it is no longer pending (nor deletable).
				if (item.Status == InspectionItemStatus.Pending)
					item.Status = InspectionItemStatus.NotStarted;
				InspectionItemLogic.Save(item);
				node.State = ProcessingNodeState.Processed;
				Raise(UploadProgressChangeAction.ItemUploaded, inspection, item, percentage: TreeProcessingUtilities.GetProcessingPercents(root));
			}
			catch (OperationCanceledException)
			{
				// A stop marks the node Aborted but leaves the item's UploadStatus alone, while a
				// failure also saves Failed on the item. Both rethrow so that Upload sets the
				// inspection status.
				node.State = ProcessingNodeState.Aborted;
				throw;
			}
			catch
			{
				node.State = ProcessingNodeState.Failed;
				item.UploadStatus = InspectionSubnodeStatus.Failed;
				InspectionItemLogic.Save(item);
				throw;
			}
		}

		/// <summary>
		/// A file is tried FileAttempts times, each from its start under a new key.
		/// </summary>
		static void UploadFile(CM4LibraryMobileClient client, Inspection inspection, UploadNode root, UploadNode node, int repairId)
		{
			// Null for signature files, whose progress events then carry no media file.
			var media = node.File as MediaFile;
			if (node.State == ProcessingNodeState.Skip)
			{
				node.File.Status = MediaFileStatus.Error;
				SaveFile(node.File);
				Raise(UploadProgressChangeAction.MediaFileSkipped, inspection, node.Item, media);
				return;
			}
			// A node already Processed, uploaded before, needs nothing.
			if (node.State != ProcessingNodeState.None)
				return;

			for (int attempt = 1; ; attempt++)
			{
				node.State = ProcessingNodeState.Processing;
				// Each attempt restarts progress at zero, since SendFile sends from byte 0 under a
				// new key.
				node.WeightProcessed = 0;
				try
				{
					SendFile(client, inspection, root, node, repairId);
					node.File.Status = MediaFileStatus.Uploaded;
					SaveFile(node.File);
					node.State = ProcessingNodeState.Processed;
					Raise(UploadProgressChangeAction.MediaFileUploaded, inspection, null, media, TreeProcessingUtilities.GetProcessingPercents(root));
					return;
				}
				catch (OperationCanceledException)
				{
					node.State = ProcessingNodeState.Aborted;
					node.File.Status = MediaFileStatus.UploadStopped;
					SaveFile(node.File);
					throw;
				}
				catch (Exception ex) when (attempt < FileAttempts)
				{
					LogHelper.WarnException("Upload of " + node.File.FilePath + " failed, trying again", ex);
				}
				catch
				{
					node.State = ProcessingNodeState.Failed;
					node.File.Status = MediaFileStatus.UploadFailed;
					SaveFile(node.File);
					throw;
				}
			}
		}

		static void SendFile(CM4LibraryMobileClient client, Inspection inspection, UploadNode root, UploadNode node, int repairId)
		{
			ThrowIfStopped();
			// A fresh key for each attempt; the chunks and the completion below all name it.
			var fileKey = Guid.NewGuid();
			Check(client.UploadFileStart(new UploadFileStartInfo { FileKey = fileKey }), "file start");

			// A chunk size of zero or less from the server falls back to the default, and the
			// buffer is capped at int.MaxValue bytes.
			var chunkSize = AppStateLogic.Instance.FileChunkSize > 0 ? AppStateLogic.Instance.FileChunkSize : SettingsConstants.DefaultChunkSize;
			var buffer = new byte[(int)Math.Min(chunkSize, int.MaxValue)];
			long offset = 0;
			using (var md5 = MD5.Create())
			using (var stream = File.OpenRead(node.FullPath))
			{
				int read;
				// ReadChunk fills the buffer except at end of file, so every chunk but the last is
				// full and offset is each chunk's start. For example, 2,500 bytes with size 1,000
				// go as 1,000 at 0, 1,000 at 1000 and 500 at 2000.
				while ((read = ReadChunk(stream, buffer)) > 0)
				{
					ThrowIfStopped();
					// The hash takes the same bytes in the same order as the server, so it covers
					// the whole content.
					md5.TransformBlock(buffer, 0, read, null, 0);
					var result = client.UploadFileChunk(fileKey, offset, buffer, read);
					ThrowIfStopped();
					Check(result, "file chunk");
					offset += read;
					// Progress in bytes, matching the file's weight taken from its size when the
					// tree was built.
					node.WeightProcessed = offset;
					Raise(UploadProgressChangeAction.ProgressPercentageChanged, inspection, null, node.File as MediaFile, TreeProcessingUtilities.GetProcessingPercents(root));
				}
				// The zero-length final block closes the hash. An empty file sends no chunks and
				// the hash of zero bytes.
				md5.TransformFinalBlock(buffer, 0, 0);

				var complete = client.UploadFileComplete(new UploadFileCompleteInfo
				{
					FileKey = fileKey,
					FileId = node.File.Id,
					CheckSum = ToHex(md5.Hash),
					File = Describe(node, inspection, repairId)
				});
				ThrowIfStopped();
				Check(complete, "file complete");
				// The size the server stored must equal the bytes sent; a mismatch fails this
				// attempt, which UploadFile may retry.
				if (complete.FileSize != offset)
					throw new UploadFailedException("The server holds " + complete.FileSize + " of " + offset + " bytes of " + node.File.FilePath);
			}
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than asked before the end; it returns 0
		/// only at end of stream.
		/// </summary>
		static int ReadChunk(Stream stream, byte[] buffer)
		{
			int total = 0, read;
			while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
				total += read;
			return total;
		}

		/// <summary>
		/// Lowercase hex of the MD5 of the file's content.
		/// </summary>
		public static string ToHex(byte[] hash)
		{
			// Convert.ToHexString gives uppercase, hence the lowering.
			return Convert.ToHexString(hash).ToLowerInvariant();
		}

		static UploadedFileBase Describe(UploadNode node, Inspection inspection, int repairId)
		{
			switch (node.File)
			{
				case MediaFile media:
					short orderNumber;
					lock (DbContext.Locker)
					{
						// The file's 1-based position among its item's files by Id. With files 7,
						// 9 and 12 on one item, file 9 gets 2.
						orderNumber = (short)(DbContext.DB.Table<MediaFile>().Count(x => x.InspectionItemId == media.InspectionItemId && x.Id < media.Id) + 1);
					}
					// Creation time is read from the file system in UTC; audio descriptions do not
					// use it.
					var created = File.GetCreationTimeUtc(node.FullPath);
					switch (media.Type)
					{
						case MediaFileType.Video:
							return new UploadedVideo { RepairId = repairId, OrderNumber = orderNumber, FileCreatedDateTime = created };
						case MediaFileType.Audio:
							// Math.Round rounds halves to even, so 12.6 s sends 13 and 2.5 s sends
							// 2.
							return new UploadedAudio { RepairId = repairId, OrderNumber = orderNumber, DurationSeconds = (int)Math.Round(media.DurationSeconds) };
						default:
							// A Circle overlay is sent as a circle, and every other overlay type
							// as an arrow.
							return new UploadedImage
							{
								RepairId = repairId,
								OrderNumber = orderNumber,
								FileCreatedDateTime = created,
								OverlayList = PhotoOverlayLogic.GetForMediFile(media.Id).Select(x => x.Type == PhotoOverlayType.Circle
									? (ImageOverlayBase)new CircleImageOverlay { CenterX = x.X, CenterY = x.Y, Size = x.Size }
									: new ArrowImageOverlay { PointX = x.X, PointY = x.Y, Size = x.Size }).ToList()
							};
					}
				case SignatureMediaFile signature:
					return new UploadedSignature { RepairOrderNumber = inspection.RoNumber, AgreementText = SignatureAgreementLogic.GetForSignature(signature)?.Text };
				case DeliverySignatureMediaFile delivery:
					return new UploadedDeliverySignature { RepairOrderNumber = inspection.RoNumber, AgreementText = DeliverySignatureAgreementLogic.GetForSignature(delivery)?.Text };
				default:
					// Any other signature file, here the technician's from BuildTree, is described
					// as a technician signature.
					return new UploadedTechnicianSignature { RepairOrderNumber = inspection.RoNumber };
			}
		}

		static void CompleteForm(CM4LibraryMobileClient client, Inspection inspection)
		{
			ThrowIfStopped();
			var consumer = InspectionConsumerInfoLogic.GetForInspection(inspection.Id);
			var vehicle = inspection.VehicleInfoId.HasValue ? VehicleInfoLogic.GetById(inspection.VehicleInfoId.Value) : null;
			List<ConsumerContact> contacts;
			lock (DbContext.Locker)
			{
				// Only the selected contacts are sent, in their set order.
				contacts = DbContext.DB.Table<ConsumerContact>().Where(x => x.InspectionId == inspection.Id && x.IsSelected).OrderBy(x => x.OrderIndex).ToList();
			}
			var editStartInfo = InspectionEditLogic.GetEditStartInfo(inspection.Id);
			// Vehicle, consumer and order type go as null when absent locally. Team members
			// allowed upload notifications are listed by server id.
			var result = client.UploadInspectionFormComplete(new UploadInspectionFormCompleteInfo
			{
				RepairOrderNumber = inspection.RoNumber,
				CmosAppointmentId = inspection.CmosAppointmentId,
				InspectionFormTemplateId = InspectionFormTemplateLogic.GetSelectedForInspection(inspection)?.ServerTemplateId,
				VehicleInfo = vehicle == null ? null : new VinQueryResult
				{
					Vin = vehicle.Vin, Make = vehicle.Make, Model = vehicle.Model, Year = vehicle.Year, TrimLevel = vehicle.TrimLevel,
					ManufacturedIn = vehicle.ManufacturedIn, BodyStyle = vehicle.BodyStyle, EngineType = vehicle.EngineType,
					AntiBrakeSystem = vehicle.AntiBrakeSystem, DriveLine = vehicle.DriveLine, SteeringType = vehicle.SteeringType,
					Transmission = vehicle.Transmission, OtherNotes = vehicle.OtherNotes
				},
				Consumer = consumer == null ? null : new DtoContact
				{
					FirstName = consumer.FirstName, LastName = consumer.LastName, Email = consumer.Email, Phone = consumer.Phone, Landline = consumer.Landline
				},
				ConsumerContactList = contacts.Select(x => new DtoContact { Email = x.Email, Phone = x.Phone }).ToList(),
				UploadNotificationTemMemberIdList = TeamMemberLogic.GetSortedByFullName().Where(x => x.CanReceiveUploadNotifications).Select(x => x.ServerId).ToList(),
				AdditionalNoteList = AdditionalNotesLogic.GetForInspection(inspection, true).Select(x => x.Text).ToList(),
				Mileage = inspection.Mileage,
				Plates = inspection.Plates,
				KBA = inspection.Kba,
				Tower = inspection.Tower,
				RecordingStartDate = editStartInfo?.RecordingStartDate,
				RecordingEndDate = editStartInfo?.RecordingEndDate,
				DeliveryDate = inspection.DeliveryDate,
				OrderType = string.IsNullOrEmpty(inspection.OrderTypeKey) ? null : new OrderTypeDto { Key = inspection.OrderTypeKey }
			});
			ThrowIfStopped();
			Check(result, "form complete");
			// The server's upload time is saved and then announced as DateChanged.
			inspection.UploadDtm = result.UploadTime;
			InspectionLogic.Save(inspection);
			Raise(UploadProgressChangeAction.DateChanged, inspection);
		}

		#endregion

		#region Helpers

		static PriorityLevel ToPriorityLevel(InspectionItemPriority priority)
		{
			switch (priority)
			{
				case InspectionItemPriority.Red:
					return PriorityLevel.Urgent;
				case InspectionItemPriority.Yellow:
					return PriorityLevel.Med;
				case InspectionItemPriority.Green:
					return PriorityLevel.Low;
				default:
					// Any priority other than the three colours maps to NA.
					return PriorityLevel.NA;
			}
		}

		static void Check(MobileApiResult result, string step)
		{
			// A missing answer counts as a failure, and the message names the step for the log.
			if (result == null || result.ErrorCode != MobileApiErrorCode.Success)
				throw new UploadFailedException(step + ": " + (result == null ? "no answer" : result.ErrorCode + " " + result.Message));
		}

		static void ThrowIfStopped()
		{
			// The only cancellation point: a stop takes effect only where this is called, between
			// requests and chunks.
			lock (_Locker)
			{
				if (_StopRequested)
					throw new OperationCanceledException();
			}
		}

		static void SaveFile(MediaFileBase file)
		{
			lock (DbContext.Locker)
			{
				// Writes the whole row of the file, including the status just set.
				DbContext.DB.Update(file);
			}
		}

		static void SetStatus(Inspection inspection, InspectionStatus status)
		{
			inspection.Status = status;
			// Saved before it is announced, so handlers that read the database see the new status.
			InspectionLogic.Save(inspection);
			Raise(UploadProgressChangeAction.StatusChanged, inspection);
		}

		static void Raise(UploadProgressChangeAction action, Inspection inspection, InspectionItem item = null, MediaFile media = null, float? percentage = null)
		{
			UploadProgressChanged?.Invoke(null, new UploadProgressChangedEventArgs(action, inspection.Id, inspection, item, media, percentage));
		}

		#endregion
	}
}
