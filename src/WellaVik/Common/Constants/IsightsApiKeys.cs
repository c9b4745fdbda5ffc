/*
 * Holds one public, mutable static key string shared across the process, which any code can
 * reassign.
 */
namespace WellaVik.Common.Constants
{
    public static class IsightsApiKeys
    {
        public static string Key = "YOUR_INSIGHTS_API_KEY";
    }
}
