/*
 * Outcomes of an authentication request; Error is zero, so an unset status reads as Error.
 */
namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum AuthenticationRequestResultStatus
    {
        Error,
        Success,
        UserAlreadyExists,
        InvalidRepairShop,
        Offline
    }
}
