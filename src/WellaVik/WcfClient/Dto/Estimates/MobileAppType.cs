/*
 * Four mobile app kinds with explicit values 0 to 3.
 */
#region


#endregion

namespace WellaVik.WcfClient.Dto.Estimates
{
    public enum MobileAppType
    {
        CmBasic = 0,

        CmAdvanced = 1,

        CmDigital = 2,

        Android = 3
    }
}
