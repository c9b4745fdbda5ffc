using WellaVik.Common.Ioc;

namespace WellaVik.Common.Logging
{
	public static class LogManager
	{
		/// <summary>
		/// The logger that the start-up registers (its lines are the log that is sent); a
		/// ConsoleLogger before that.
		/// </summary>
		public static ILogger GetLogger(string name)
		{
			return IocHelper.Get<ILogger>() ?? new ConsoleLogger(name);
		}
	}
}
