/*
 * Outcomes of starting a call; None is zero and therefore the default value.
 */
namespace WellaVik.DataContract.Api.LocalResults
{
    public enum InitiateCallResultStatus
    {
        None,
        Ok,
        CallFeatureDisabled,
        UserPhoneIsEmpty,
        PhoneIsEmpty,
        NetworkError,
        RepairOrderNotFound
    }
}
