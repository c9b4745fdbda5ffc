/*
 * Reads the stored phases under the shared database lock and returns them as PhaseDto values
 * sorted by their Index.
 */
using System.Collections.Generic;
using System.Linq;
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection;
using WellaVik.Business.Inspections.QueryStack.Extensions;
using WellaVik.DataContract.Api.New;

namespace WellaVik.Business.Inspections.QueryStack.Services.Inspections;

/// <summary>
/// The stored phases in their order.
/// </summary>
internal class PhaseQueryService : IPhaseQueryService
{
    public IReadOnlyList<PhaseDto> GetPhases()
    {
        lock (DbContext.Locker)
        {
            // The first ToList runs the ordered query, so ToDto maps the rows in memory.
            return DbContext.DB.Table<Phase>().OrderBy(x => x.Index).ToList().Select(x => x.ToDto()).ToList();
        }
    }
}
