/*
 * Reads and stores JobsHierarchy rows through the shared database context: the lookup runs under
 * the context's lock and returns one row or null, and saving chooses insert or update from the
 * row's Id.
 */
using System;
using System.Linq;

namespace WellaVik.Business.Logic.Inspections.Estimates;

public static class JobsHierarchyLogic
{
    public static WellaVik.Business.DataAccess.Entities.Inspection.Estimates.JobsHierarchy? GetByVinAndInspectionItemTypeName(string vin, string inspectionItemTypeName)
    {
        // Without a job keyword, both filters become empty, so the lookup finds the row stored
        // with empty Vin and type name, if one exists.
        if (!JobKeywordLogic.HasKeyword(inspectionItemTypeName))
        {
            vin = string.Empty;
            inspectionItemTypeName = string.Empty;
        }

        lock (OrmTest.DbContext.Locker)
        {
            return OrmTest.DbContext.DB.Table<DataAccess.Entities.Inspection.Estimates.JobsHierarchy>()
                .Where(x => x.Vin == vin && x.InspectionItemTypeName == inspectionItemTypeName)
                .FirstOrDefault();
        }
    }

    public static void Save(WellaVik.Business.DataAccess.Entities.Inspection.Estimates.JobsHierarchy model)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }

        // Id 0 means the row has not been stored yet; any other Id updates that row.
        if (model.Id == 0)
        {
            OrmTest.DbContext.Insert(model);
        }
        else
        {
            OrmTest.DbContext.Update(model);
        }
    }
}
