namespace WellaVik.Common.Logging
{
	/// <summary>
	/// Values for the tags argument of ILogger.Log.
	/// </summary>
	public static class LogTag
	{
		public const string PUSH = "PUSH";
	}
}
