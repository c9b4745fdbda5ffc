/*
 * Exception tag values: Global, the zero default, or Background.
 */
namespace WellaVik.DataContract.Other
{
    public enum ExceptionTag
    {
        Global,
        Background
    }
}
