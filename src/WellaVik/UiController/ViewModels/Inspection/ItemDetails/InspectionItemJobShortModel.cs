/*
 * Wraps an inspection item job record for display, exposing only its job description as the
 * caption.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Estimates;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails;

public class InspectionItemJobShortModel : DataModelBase<InspectionItemJob>
{
	public InspectionItemJobShortModel(InspectionItemJob dto) : base(dto)
	{
	}

	public string Caption => DataContract.JobDescription;

}
