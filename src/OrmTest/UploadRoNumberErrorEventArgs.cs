/*
 * Event data for an upload whose RO number was rejected, carrying the mobile API error code
 * together with the inspection's id and entity.
 */
using WellaVik.Business.DataAccess.Entities.Inspection;
using RepairLibrary.DataContract.API.Mobile.New;

namespace OrmTest
{
	public class UploadRoNumberErrorEventArgs : UploadInspectionEventArgs
	{
		public UploadRoNumberErrorEventArgs(
			int                  inspectionId,
			Inspection           targetInspection,
			MobileApiErrorCode errorCode
			)
		{
			InspectionId = inspectionId;
			TargetInspection = targetInspection;
			ErrorCode = errorCode;
		}

		public MobileApiErrorCode ErrorCode { get; private set; }
	}
}
