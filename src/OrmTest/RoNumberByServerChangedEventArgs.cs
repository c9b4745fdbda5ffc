/*
 * Event data raised when the server gives an inspection a different RO number, carrying the new
 * number alongside the inherited inspection id and entity.
 */
using WellaVik.Business.DataAccess.Entities.Inspection;

namespace OrmTest
{
	public class RoNumberByServerChangedEventArgs: UploadInspectionEventArgs
	{
		public RoNumberByServerChangedEventArgs(
			int        inspectionId,
			Inspection targetInspection,
			string     roNumber
			)
		{
			InspectionId     = inspectionId;
			TargetInspection = targetInspection;
			RoNumber         = roNumber;
		}

		public string RoNumber { get; private set; }
	}
}
