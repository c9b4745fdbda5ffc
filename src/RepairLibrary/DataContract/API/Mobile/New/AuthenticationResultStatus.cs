/*
 * Device authentication states; Success is an alias that shares Approved's value, 2, so the two
 * compare equal.
 */
namespace RepairLibrary.DataContract.API.Mobile.New
{
    public enum AuthenticationResultStatus
    {
        UnknownDevice,
        Pending,
        Approved,
        Declined,
        LoginRequired,
        Success = Approved
    }
}
