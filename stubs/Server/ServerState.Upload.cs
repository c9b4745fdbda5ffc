// Stand-in for the app's back-ends: the upload of inspections. Forms are kept by RO number (the server
// gives the next one to a form that has none), items (repairs) by the app's RepairKey, files by their
// owner and the app's FileId; file content comes in chunks and is taken only with a matching MD5.
using System.Globalization;
using System.Security.Cryptography;
using RepairLibrary.DataContract.API.Mobile.New;
using RepairLibrary.DataContract.API.Mobile.New.UploadedFile;

namespace WellaVik.Stubs.Server;

public class UploadedForm
{
	public string RepairOrderNumber { get; set; }
	public UploadInspectionFormStartInfo Start { get; set; }
	/// <summary>Null until the form is completed.</summary>
	public UploadInspectionFormCompleteInfo Details { get; set; }
	public DateTime UploadTime { get; set; }
	public DateTime LastUpdatedTime { get; set; }
	public string Token { get; } = Guid.NewGuid().ToString("N");
}

public class UploadedRepair
{
	public int RepairId { get; set; }
	public string RepairOrderNumber { get; set; }
	public UploadInspectionItemStartInfo Start { get; set; }
	/// <summary>Null until the item is completed.</summary>
	public UploadInspectionItemCompleteInfo Details { get; set; }
}

public class StoredFile
{
	public int Id { get; set; }
	public int FileId { get; set; }
	public int? RepairId { get; set; }
	public string RepairOrderNumber { get; set; }
	public UploadedFileBase File { get; set; }
	public byte[] Content { get; set; }
	public string CheckSum { get; set; }
}

public partial class ServerState
{
	private readonly Dictionary<Guid, MemoryStream> _uploads = new();

	public List<UploadedForm> Forms { get; } = new();
	public List<UploadedRepair> Repairs { get; } = new();
	public List<StoredFile> Files { get; } = new();

	public UploadInspectionFormStartResult UploadInspectionFormStart(UploadInspectionFormStartInfo info)
	{
		lock (_lock)
		{
			var number = info.RepairOrderNumber?.Trim();
			if (string.IsNullOrEmpty(number))
			{
				number = (_seed.Orders.Select(o => o.OrderNumber).Concat(Forms.Select(f => f.RepairOrderNumber))
					.Select(n => int.TryParse(n, out var x) ? x : 0).DefaultIfEmpty(0).Max() + 1).ToString(CultureInfo.InvariantCulture);
			}
			var form = FindForm(number);
			var updated = info.UpdatedRepairOrderNumber?.Trim();
			if (!string.IsNullOrEmpty(updated) && !Same(updated, number))
			{
				if (FindForm(updated) != null)
					return Fail<UploadInspectionFormStartResult>(MobileApiErrorCode.InvalidData, "RO number " + updated + " is used by another inspection");
				foreach (var repair in Repairs.Where(r => Same(r.RepairOrderNumber, number)))
					repair.RepairOrderNumber = updated;
				number = updated;
				if (form != null)
					form.RepairOrderNumber = updated;
			}
			if (form == null)
			{
				form = new UploadedForm { RepairOrderNumber = number };
				Forms.Add(form);
			}
			form.Start = info;
			return new UploadInspectionFormStartResult { RepairOrderNumber = number };
		}
	}

	/// <summary>The same RepairKey gets the same RepairId again.</summary>
	public UploadInspectionItemStartResult UploadInspectionItemStart(UploadInspectionItemStartInfo info)
	{
		if (info.RepairKey == Guid.Empty)
			return Fail<UploadInspectionItemStartResult>(MobileApiErrorCode.InvalidData, "No repair key");
		lock (_lock)
		{
			if (FindForm(info.RepairOrderNumber) == null)
				return Fail<UploadInspectionItemStartResult>(MobileApiErrorCode.NotFound, "No form " + info.RepairOrderNumber);
			var repair = Repairs.FirstOrDefault(r => r.Start.RepairKey == info.RepairKey);
			if (repair == null)
			{
				repair = new UploadedRepair { RepairId = Repairs.Count + 1 };
				Repairs.Add(repair);
			}
			repair.RepairOrderNumber = info.RepairOrderNumber;
			repair.Start = info;
			return new UploadInspectionItemStartResult { RepairId = repair.RepairId };
		}
	}

	public MobileApiResult UploadFileStart(UploadFileStartInfo info)
	{
		if (info.FileKey == Guid.Empty)
			return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "No file key");
		lock (_lock)
		{
			_uploads[info.FileKey] = new MemoryStream();
			return new MobileApiResult();
		}
	}

	/// <summary>
	/// The part at offset replaces what the file held from there (a chunk sent again after a lost
	/// answer); no gap is taken.
	/// </summary>
	public MobileApiResult UploadFileChunk(Guid fileKey, long offset, byte[] content)
	{
		lock (_lock)
		{
			if (!_uploads.TryGetValue(fileKey, out var buffer))
				return Fail<MobileApiResult>(MobileApiErrorCode.NotFound, "No upload " + fileKey);
			if (offset < 0 || offset > buffer.Length)
				return Fail<MobileApiResult>(MobileApiErrorCode.InvalidData, "Offset " + offset + " after " + buffer.Length + " bytes");
			buffer.SetLength(offset);
			buffer.Position = offset;
			buffer.Write(content, 0, content.Length);
			return new MobileApiResult();
		}
	}

	/// <summary>
	/// The upload ends either way; a wrong checksum, an unknown owner (repair or form) or no FileId is
	/// refused. A file sent again for the same owner and FileId replaces the one stored.
	/// </summary>
	public UploadFileCompleteResult UploadFileComplete(UploadFileCompleteInfo info)
	{
		lock (_lock)
		{
			if (!_uploads.Remove(info.FileKey, out var buffer))
				return Fail<UploadFileCompleteResult>(MobileApiErrorCode.NotFound, "No upload " + info.FileKey);
			var content = buffer.ToArray();
			var checkSum = Convert.ToHexString(MD5.HashData(content));
			if (!string.Equals(checkSum, info.CheckSum, StringComparison.OrdinalIgnoreCase))
				return Fail<UploadFileCompleteResult>(MobileApiErrorCode.InvalidData, "Checksum mismatch");
			if (info.FileId <= 0 || info.File == null)
				return Fail<UploadFileCompleteResult>(MobileApiErrorCode.InvalidData, "No file id or description");

			int? repairId = info.File switch { UploadedImage i => i.RepairId, UploadedVideo v => v.RepairId, UploadedAudio a => a.RepairId, _ => null };
			var number = info.File switch
			{
				UploadedSignature s => s.RepairOrderNumber,
				UploadedDeliverySignature d => d.RepairOrderNumber,
				UploadedTechnicianSignature t => t.RepairOrderNumber,
				UploadedTeamMemberSignature m => m.RepairOrderNumber,
				_ => null
			};
			if (repairId != null ? Repairs.All(r => r.RepairId != repairId) : FindForm(number) == null)
				return Fail<UploadFileCompleteResult>(MobileApiErrorCode.NotFound, "No repair " + repairId + " or form " + number);

			var stored = Files.FirstOrDefault(f => f.FileId == info.FileId && f.RepairId == repairId && f.File.GetType() == info.File.GetType()
				&& (repairId != null || Same(f.RepairOrderNumber, number)));
			if (stored == null)
			{
				stored = new StoredFile { Id = Files.Count + 1 };
				Files.Add(stored);
			}
			stored.FileId = info.FileId;
			stored.RepairId = repairId;
			stored.RepairOrderNumber = number;
			stored.File = info.File;
			stored.Content = content;
			stored.CheckSum = checkSum;
			return new UploadFileCompleteResult { Id = stored.Id, FileSize = content.Length };
		}
	}

	/// <summary>The item's files must all be there (MediaFileCount).</summary>
	public UploadInspectionItemCompleteResult UploadInspectionItemComplete(UploadInspectionItemCompleteInfo info)
	{
		lock (_lock)
		{
			var repair = Repairs.FirstOrDefault(r => r.RepairId == info.RepairId);
			if (repair == null)
				return Fail<UploadInspectionItemCompleteResult>(MobileApiErrorCode.NotFound, "No repair " + info.RepairId);
			var held = Files.Count(f => f.RepairId == info.RepairId);
			if (held != info.MediaFileCount)
				return Fail<UploadInspectionItemCompleteResult>(MobileApiErrorCode.InvalidData, "Repair " + info.RepairId + " holds " + held + " of " + info.MediaFileCount + " files");
			repair.Details = info;
			var form = FindForm(repair.RepairOrderNumber);
			return new UploadInspectionItemCompleteResult
			{
				UploadTime = DateTime.UtcNow,
				LastUpdatedTime = DateTime.UtcNow,
				InspectionItemSecureLink = "/inspection/" + form?.Token + "/" + repair.RepairId
			};
		}
	}

	/// <summary>Every item started for the form must be completed.</summary>
	public UploadInspectionFormCompleteResult UploadInspectionFormComplete(UploadInspectionFormCompleteInfo info)
	{
		lock (_lock)
		{
			var form = FindForm(info.RepairOrderNumber);
			if (form == null)
				return Fail<UploadInspectionFormCompleteResult>(MobileApiErrorCode.NotFound, "No form " + info.RepairOrderNumber);
			if (Repairs.Any(r => Same(r.RepairOrderNumber, form.RepairOrderNumber) && r.Details == null))
				return Fail<UploadInspectionFormCompleteResult>(MobileApiErrorCode.InvalidData, "An item of " + form.RepairOrderNumber + " is not complete");
			form.LastUpdatedTime = DateTime.UtcNow;
			if (form.Details == null)
				form.UploadTime = form.LastUpdatedTime;
			form.Details = info;
			return new UploadInspectionFormCompleteResult
			{
				UploadTime = form.UploadTime,
				LastUpdatedTime = form.LastUpdatedTime,
				InspectionFormSecureLink = "/inspection/" + form.Token,
				PhoneCallData = new PhoneCallData
				{
					EnableCallToConsumerMobilePhone = !string.IsNullOrWhiteSpace(info.Consumer?.Phone),
					EnableCallToConsumerLandlinePhoneNumber = !string.IsNullOrWhiteSpace(info.Consumer?.Landline)
				},
				OrderType = _seed.OrderTypes.FirstOrDefault(t => t.Key == info.OrderType?.Key)
			};
		}
	}

	private UploadedForm FindForm(string number)
	{
		return Forms.FirstOrDefault(f => Same(f.RepairOrderNumber, number));
	}
}
