/*
 * Outcomes of a request: sent, failed, or rejected for an invalid email.
 */
namespace WellaVik.UiController
{
    public enum RequestFinishedReason
    {
        Sent,
        Failed,
        InvalidEmail
    }
}
