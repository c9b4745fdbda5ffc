/*
 * Reads the stored pause reasons under the shared database lock and returns them as PauseReasonDto
 * values sorted by Index.
 */
using System.Collections.Generic;
using System.Linq;
using OrmTest;
using WellaVik.Business.DataAccess.Entities.Inspection.Other;
using WellaVik.Business.Inspections.QueryStack.Extensions;
using WellaVik.DataContract.Api.New;

namespace WellaVik.Business.Inspections.QueryStack.Services.Other;

/// <summary>
/// The stored pause reasons in their order.
/// </summary>
internal class PauseReasonQueryService : IPauseReasonQueryService
{
    public IReadOnlyList<PauseReasonDto> GetPauseReasons()
    {
        lock (DbContext.Locker)
        {
            // Index is the reason's position in the server's list, starting at 0; the first ToList
            // runs the query before ToDto maps the rows.
            return DbContext.DB.Table<PauseReason>().OrderBy(x => x.Index).ToList().Select(x => x.ToDto()).ToList();
        }
    }
}
