/*
 * Twelve media file states valued None = 0 through ForcedUploadMarked = 11.
 */
namespace OrmTest;

public enum MediaFileStatus
{
	None,
	Local,
	ServerOnly,
	ServerAndLocal,
	Uploaded,
	UploadFailed,
	UploadStopped,
	Deleted,
	Downloaded,
	Error,
	ReadyForUpload,
	ForcedUploadMarked
}
