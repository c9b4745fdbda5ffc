/*
 * Bit flags, each a distinct power of two, that are combined with | to choose the steps of a safe
 * run.
 */
namespace WellaVik.Common.Interfaces
{
	[Flags]
	public enum SafeRunBehaviour
	{
		LogException = 1,
		LogSuccess = 2,
		RethrowException = 4,
		SendExceptionToCloud = 8,
		ShowGenericDialogOnException = 16,
		StopWatch = 32,
		TrackEvent = 64
	}
}
