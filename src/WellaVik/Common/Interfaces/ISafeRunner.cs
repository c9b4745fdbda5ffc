/*
 * Declares the two forms of a safe run: one for an action without a result and one for an action
 * with a result. Each form takes a single argument, which is passed on to the action.
 */
using System.Runtime.CompilerServices;
using WellaVik.Common.Logging;

namespace WellaVik.Common.Interfaces
{
	/// <summary>
	/// Runs an action with the logging, timing and failure handling that the behaviour flags ask for.
	/// </summary>
	public interface ISafeRunner
	{
		/// <summary>
		/// Through CallerMemberName, target defaults to the calling member's name. The default
		/// flags log the failure, show a dialog and report it to the cloud, and leave out
		/// RethrowException.
		/// </summary>
		Task RunSafelly<TArg>(
			Func<TArg, Task> action,
			TArg arg,
			string logMessage = null,
			LogLevel defaultLogLevel = LogLevel.Info,
			LogLevel exceptionLogLevel = LogLevel.Error,
			string tags = null,
			[CallerMemberName] string target = null,
			SafeRunBehaviour behaviour = SafeRunBehaviour.LogException | SafeRunBehaviour.ShowGenericDialogOnException | SafeRunBehaviour.SendExceptionToCloud);

		/// <summary>
		/// errorResultFunc maps the argument and the exception to a TRes value for the failed case.
		/// </summary>
		Task<TRes> RunSafelly<TArg, TRes>(
			Func<TArg, Task<TRes>> action,
			TArg arg,
			string logMessage = null,
			LogLevel defaultLogLevel = LogLevel.Info,
			LogLevel exceptionLogLevel = LogLevel.Error,
			string tags = null,
			[CallerMemberName] string target = null,
			SafeRunBehaviour behaviour = SafeRunBehaviour.LogException | SafeRunBehaviour.ShowGenericDialogOnException | SafeRunBehaviour.SendExceptionToCloud,
			Func<TArg, Exception, TRes> errorResultFunc = null);
	}
}
