/*
 * Report kinds: Exception is zero and the default, followed by Warning and Note.
 */
namespace WellaVik.DataContract.Other
{
    public enum ExceptionType
    {
        Exception,
        Warning,
        Note
    }
}
