/*
 * Lets callers run an action on the UI thread, on a background thread or after a delay.
 */
namespace WellaVik.Common.Interfaces
{
	public interface IBackgroundThreadRunner
	{
		void RunOnUiThread(Action action, string caller = null);

		void RunOnBackgroundThread(Action action, string caller = null);

		void ExecuteAfterDelay(Action action, long delayMilliseconds, string caller);
	}
}
