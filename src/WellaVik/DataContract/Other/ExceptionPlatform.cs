/*
 * Platform for exception reports: Android, the zero default, or iOS.
 */
namespace WellaVik.DataContract.Other
{
    public enum ExceptionPlatform
    {
        Android,
        iOS
    }
}
