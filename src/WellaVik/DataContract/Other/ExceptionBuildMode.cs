/*
 * Build mode for exception reports: Debug, the zero default, or Release.
 */
namespace WellaVik.DataContract.Other
{
    public enum ExceptionBuildMode
    {
        Debug,
        Release
    }
}
