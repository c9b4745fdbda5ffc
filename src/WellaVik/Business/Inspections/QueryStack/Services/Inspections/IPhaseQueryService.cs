/*
 * Returns phases as a read-only list of PhaseDto values.
 */
using WellaVik.DataContract.Api.New;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

public interface IPhaseQueryService
{
    IReadOnlyList<PhaseDto> GetPhases();
}
