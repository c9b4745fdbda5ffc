/*
 * App rating prompt states; NotPromptedYet is zero, so it is the default value.
 */
namespace WellaVik.DataContract.Other
{
    public enum RateAppState
    {
        NotPromptedYet,
        Rated,
        DontAskAgain,
        RemindLater,
        NotNow
    }
}
