/*
 * Maps a Phase entity to a PhaseDto, copying Id, Name and Index.
 */
using WellaVik.Business.DataAccess.Entities.Inspection;
using WellaVik.DataContract.Api.New;

namespace WellaVik.Business.Inspections.QueryStack.Extensions;

public static class PhaseExtensions
{
    public static PhaseDto ToDto(this Phase phase)
    {
        // Null in gives null out, so an absent phase maps without a null check at the call site.
        if (phase == null)
            return null;

        return new PhaseDto
        {
            Id = phase.Id,
            Name = phase.Name,
            Index = phase.Index
        };
    }
}
