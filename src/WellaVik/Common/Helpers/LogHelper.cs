/*
 * Each public method picks a level, builds the message and hands it to the private Log. Info and
 * Warn fill the format only when arguments are given, the exception methods pass the exception
 * along, and the user-activity methods log at Info with the UserActivity tag.
 */
using System.IO;
using System.Runtime.CompilerServices;
using WellaVik.Common.Logging;

namespace WellaVik.Common.Helpers
{
	/// <summary>
	/// Static logging shortcuts; every entry goes to the logger that LogManager gives for "LogHelper".
	/// </summary>
	public static class LogHelper
	{
		private const string UserActivityTag = "UserActivity";

		public static void Info(string format, params object[] args)
		{
			Log(LogLevel.Info, Format(format, args));
		}

		public static void Warn(string format, params object[] args)
		{
			Log(LogLevel.Warning, Format(format, args));
		}

		public static void WarnException(Exception exception)
		{
			Log(LogLevel.Warning, exception.Message, exception);
		}

		public static void WarnException(string message, Exception exception)
		{
			Log(LogLevel.Warning, message, exception);
		}

		public static void Error(string message)
		{
			Log(LogLevel.Error, message);
		}

		public static void ErrorException(Exception exception)
		{
			Log(LogLevel.Error, exception.Message, exception);
		}

		public static void ErrorException(string message, Exception exception)
		{
			Log(LogLevel.Error, message, exception);
		}

		/// <summary>Logs "Class.Member" of the caller; the class is taken from the source file name (Windows or Unix path).</summary>
		public static void LogUserActivity([CallerFilePath] string sourceFilePath = null, [CallerMemberName] string memberName = null)
		{
			// For C:\src\Views\HomeView.cs and member OnTap, the backslashes become slashes, the
			// last segment HomeView.cs loses its extension, and HomeView.OnTap is logged; a null
			// path gives .OnTap.
			var fileName = Path.GetFileNameWithoutExtension((sourceFilePath ?? string.Empty).Replace('\\', '/').Split('/').Last());
			Log(LogLevel.Info, fileName + "." + memberName, tags: UserActivityTag);
		}

		public static void LogUserActivityExtended(string message)
		{
			Log(LogLevel.Info, message, tags: UserActivityTag);
		}

		private static string Format(string format, object[] args)
		{
			// Without arguments the format is logged as is, so Info("50% {done}") keeps its
			// braces, whereas with arguments string.Format would throw FormatException on {done}.
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		private static void Log(LogLevel level, string message, Exception exception = null, string tags = null)
		{
			LogManager.GetLogger(nameof(LogHelper)).Log(level, message, exception: exception, tags: tags);
		}
	}
}
