namespace RepairLibrary.DataContract.API.Mobile.New
{
    /// <summary>
    /// Error code of every answer. Callers test success under several names: all of them are one value.
    /// </summary>
    public enum MobileApiErrorCode
    {
        Success = 0,
        Successful = Success,
        NoError = Success,
        Ok = Success,
        OK = Success,
        NoInternetConnection,
        InvalidAccessToken,
        RepairShopIsInvalid,
        RepairShopIsInactive,
        MobileDeviceIsInactive,
        MobileDeviceIsPending,
        MobileDeviceIsDeclined,
        ApiVersionMismatch,
        InvalidData,
        NotFound
    }
}
