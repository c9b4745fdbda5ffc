/*
 * Lists log levels in declared order; None is value zero and the default.
 */
namespace WellaVik.Common.Logging
{
	public enum LogLevel
	{
		None,
		Debug,
		Trace,
		Info,
		Warning,
		Error,
		Critical,
		Other
	}
}
