/*
 * Implements IInspectionTypeRepository by passing the lookup by server id and the save straight to
 * the static InspectionTypeLogic, with no state of its own.
 */
using OrmTest;

namespace WellaVik.Business.DataAccess.Repositories;

/// <summary>
/// IInspectionTypeRepository over the local database.
/// </summary>
public class InspectionTypeRepository : IInspectionTypeRepository
{
    public InspectionType GetByServerId(int serverId)
    {
        return InspectionTypeLogic.GetByServerId(serverId);
    }

    public void Save(InspectionType type)
    {
        InspectionTypeLogic.Save(type);
    }
}
