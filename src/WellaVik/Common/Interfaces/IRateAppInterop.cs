/*
 * Declares a conditional rate call and a prompt that returns a bool result.
 */
namespace WellaVik.Common.Interfaces
{
	public interface IRateAppInterop
	{
		void RateAppIfNeeded();
		bool PromptRateApp();
	}
}
