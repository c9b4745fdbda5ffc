namespace WellaVik.Common.Logging
{
	public static class LogManager
	{
		public static ILogger GetLogger(string name)
		{
			return new ConsoleLogger(name);
		}
	}
}
