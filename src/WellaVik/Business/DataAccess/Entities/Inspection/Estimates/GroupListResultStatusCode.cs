namespace WellaVik.Business.DataAccess.Entities.Inspection.Estimates;

/// <summary>
/// Status code returned by the server for group list (estimates) request
/// </summary>
public enum GroupListResultStatusCode
{
    /// <summary>
    /// OK is zero, so an unset or defaulted code reads as success.
    /// </summary>
    OK,
    VehicleNotFound
}
