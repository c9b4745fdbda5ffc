/*
 * Returns the combined parts and labor info DTO for a single inspection item id.
 */
using WellaVik.Business.Inspections.QueryStack.Dto.Inspections.Items;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

public interface IPartsAndLaborInfoQueryService
{
    PartsAndLaborInfoDto GetForInspectionItem(int inspectionItemId);
}
