/*
 * Fifteen upload progress change kinds valued None = 0 through PhoneCallDataChanged = 14;
 * DateAndStatusChanged is its own value, not a flag combination.
 */
namespace OrmTest;

public enum UploadProgressChangeAction
{
	None,
	StatusChanged,
	ProgressPercentageChanged,
	ProgressUploadedNodesPercentageChanged,
	DateChanged,
	DateAndStatusChanged,
	ItemUploaded,
	InspectionGalaryLinkChanged,
	InspectionUploadSucceed,
	InspectionUploadFailed,
	InspectionUploadStopped,
	MediaFileUploaded,
	RoNumberChanged,
	MediaFileSkipped,
	PhoneCallDataChanged
}
