/*
 * Event data reporting the upload progress of an inspection: which action happened and, where
 * given, the item, media file and percentage it concerns. The constructor sets the inherited id
 * and inspection itself because the base constructor takes no arguments.
 */
using WellaVik.Business.DataAccess.Entities.Inspection;

namespace OrmTest
{
	public class UploadProgressChangedEventArgs : UploadInspectionEventArgs
	{
		public UploadProgressChangedEventArgs(UploadProgressChangeAction action,
		                                      int                        inspectionId,
		                                      Inspection                 targetInspection,
		                                      InspectionItem             targetInspectionItem,
		                                      MediaFile                  targetMedia,
		                                      float?                     uploadPercentage
		                                     )
		{
			TargetInspection     = targetInspection;
			TargetInspectionItem = targetInspectionItem;
			TargetMedia          = targetMedia;
			InspectionId         = inspectionId;
			Action               = action;
			UploadPercentage     = uploadPercentage;
		}

		/// <summary>
		/// May be null when the caller has no percentage to report for the action.
		/// </summary>
		public float? UploadPercentage { get; private set; }

		public UploadProgressChangeAction Action { get; private set; }

		public InspectionItem TargetInspectionItem { get; private set; }

		public MediaFile TargetMedia { get; private set; }
	}
}
