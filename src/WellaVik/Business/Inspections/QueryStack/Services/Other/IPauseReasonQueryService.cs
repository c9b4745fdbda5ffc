/*
 * Returns pause reasons as a read-only list of PauseReasonDto values.
 */
using WellaVik.DataContract.Api.New;
using System.Collections.Generic;

namespace WellaVik.Business.Inspections.QueryStack.Services.Other;

public interface IPauseReasonQueryService
{
    IReadOnlyList<PauseReasonDto> GetPauseReasons();
}
