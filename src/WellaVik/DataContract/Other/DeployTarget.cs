/*
 * Deployment target environment; Uat is zero and therefore the default.
 */
namespace WellaVik.DataContract.Other
{
    public enum DeployTarget
    {
        Uat,
        Prod
    }
}
