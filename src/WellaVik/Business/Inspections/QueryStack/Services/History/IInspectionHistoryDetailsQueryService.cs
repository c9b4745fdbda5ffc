/*
 * Fetches history details for one inspection, identified by both its numeric id and an RO number.
 */
using WellaVik.Business.Inspections.QueryStack.Dto.History;

namespace WellaVik.Business.Inspections.QueryStack.Services.History;

public interface IInspectionHistoryDetailsQueryService
{
    InspectionHistoryDetailsDto GetDetails(int inspectionId, string roNumber);
}
