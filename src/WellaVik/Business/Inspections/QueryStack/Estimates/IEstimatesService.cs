/*
 * Declares estimate lookups keyed by an inspection item id, drilling from groups to operations to
 * job variants to jobs, where each list level takes the ids of the levels above; every result is
 * nullable.
 */
using WellaVik.Business.Inspections.QueryStack.Estimates.Dto;
using GroupListDto = WellaVik.Business.Inspections.QueryStack.Services.Estimates.Dto.GroupListDto;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Estimates;

public interface IEstimatesService
{
    GroupListDto? GetGroups(int inspectionItemId);
    GroupDto? GetSingleGroup(string vin, string inspectionItemName, int? inspectionItemId);
    IList<OperationDto>? GetOperations(int inspectionItemId, string groupId);
    IList<JobDto>? GetJobs(int inspectionItemId, string groupId, string operationId, string jobVariantId);
    IList<JobVariantDto>? GetJobVariants(int inspectionItemId, string groupId, string operationId);
}
