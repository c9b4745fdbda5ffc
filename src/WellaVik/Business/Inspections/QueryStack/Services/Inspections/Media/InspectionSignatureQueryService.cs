/*
 * Looks up the technician signature saved for an inspection and reports whether one exists, its
 * file path and its image rectangle.
 */
using System.Linq;
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Media;
using WellaVik.Common.Drawings;
using OrmTest;


namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections.Media
{
	/// <summary>
	/// Query operations for inspection signature data.
	/// </summary>
	internal class InspectionSignatureQueryService : IInspectionSignatureQueryService
	{
		public SignatureInfoDto GetTechnicianSignatureInfo(int? inspectionId)
		{
			// A null id falls back to the inspection currently being edited.
			int inspectionIdValue = inspectionId ?? OrmTest.InspectionEditLogic.EditedInspectionId;
			TechnicianSignatureMediaFile result = null;

			lock (OrmTest.DbContext.Locker)
				{
					// The read is done under the shared database lock.
					result = OrmTest.DbContext.DB.Table<TechnicianSignatureMediaFile>().FirstOrDefault(x => x.InspectionId == inspectionIdValue);
				}

			// With no record, HasSignature is false, FilePath is null and the rectangle is
			// Rectangle.Empty.
			return new SignatureInfoDto
					   {
						   HasSignature = result != null,
						   InspectionId = inspectionIdValue,
						   FilePath = result?.FilePath,
						   ImageRectangle = result == null ? Rectangle.Empty : new Rectangle(result.Left, result.Top, result.Width, result.Height)
					   };
		}
	}
}
