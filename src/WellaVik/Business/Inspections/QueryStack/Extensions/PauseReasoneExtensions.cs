/*
 * Maps a PauseReason entity to a PauseReasonDto by copying Id and Name.
 */
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.DataContract.Api.New;

namespace WellaVik.Business.Inspections.QueryStack.Extensions;

public static class PauseReasoneExtensions
{
    public static PauseReasonDto ToDto(this PauseReason model)
    {
        // A null entity yields a null DTO instead of throwing, so callers can map optional
        // references directly.
        if (model == null)
            return null;

        return new PauseReasonDto
        {
            Id = model.Id,
            Name = model.Name
        };
    }
}
