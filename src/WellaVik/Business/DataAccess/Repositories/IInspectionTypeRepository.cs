using OrmTest;

namespace WellaVik.Business.DataAccess.Repositories;

/// <summary>
/// Local repository for inspections' InspectionType objects
/// </summary>
public interface IInspectionTypeRepository
{
    /// <summary>
    /// Return type with given server ID from database
    /// </summary>
    /// <param name="serverId">ServerId of the type to search</param>
    /// <returns>InspectionType object with given server ID from database if exists - null otherwise</returns>
    InspectionType GetByServerId(int serverId);

    /// <summary>
    /// Saves given InspectionType to database
    /// </summary>
    /// <param name="type">InspectionType object to be saved</param>
    void Save(InspectionType type);
}
