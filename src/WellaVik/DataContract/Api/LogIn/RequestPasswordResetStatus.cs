/*
 * Password reset results; SentSuccessfully is an alias of Success, and both equal zero.
 */
namespace WellaVik.DataContract.Api.LogIn
{
    public enum RequestPasswordResetStatus
    {
        Success,
        InvalidData,
        EmailNotFound,
        SentSuccessfully = Success
    }
}
