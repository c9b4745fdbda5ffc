/*
 * Supplies device information and the product version as strings for feedback.
 */
namespace WellaVik.Common.Interfaces
{
    public interface IUserFeedbackHelper
    {
        string GetDeviceInfo();
        string GetProductVersion();
    }
}
