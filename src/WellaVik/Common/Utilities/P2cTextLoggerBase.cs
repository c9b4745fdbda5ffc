/*
 * Builds each log entry into one text line on the calling thread and hands only the finished
 * string to a background thread, where the subclass's WriteLog stores it. The line opens with the
 * time in round-trip format, then the level and the thread id. The other parts follow only when
 * they are not empty. A failed write is reported on the console.
 */
using System.Text;
using System.Threading;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Logging;
using WellaVik.Common.Other;

namespace WellaVik.Common.Utilities
{
	/// <summary>
	/// Formats each entry as one line of text and writes it on a background thread.
	/// </summary>
	public abstract class P2cTextLoggerBase : P2cLoggerBase
	{
		private readonly IDateTimeProvider _dateTimeProvider;
		private readonly IBackgroundThreadRunner _backgroundThreadRunner;

		protected P2cTextLoggerBase(ISerializer serializer, IDateTimeProvider dateTimeProvider, IBackgroundThreadRunner backgroundThreadRunner) : base(serializer)
		{
			_dateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));
			_backgroundThreadRunner = backgroundThreadRunner ?? throw new ArgumentNullException(nameof(backgroundThreadRunner));
		}

		public override void Log(LogLevel severity, string message, DateTime? dtm = null, Exception exception = null, string target = null,
			object arg = null, object result = null, string tags = null, long? execTimeMs = null, int? threadId = null)
		{
			// The thread id is read before the hop, so it names the logging thread and not the
			// writing thread. dtm defaults to the provider's UTC time.
			var text = new StringBuilder()
				.Append((dtm ?? _dateTimeProvider.NowUtc).ToString("O"))
				.Append(" [").Append(severity).Append("] [").Append(threadId ?? Thread.CurrentThread.ManagedThreadId).Append(']');
			Append(text, "tags", tags);
			Append(text, "target", target);
			Append(text, null, message);
			// Formatting at this point keeps arg and result as they were at the call, even if they
			// change before the write.
			Append(text, "arg", FormatObjectValue(arg));
			Append(text, "result", FormatObjectValue(result));
			Append(text, "ms", execTimeMs?.ToString());
			Append(text, "exception", exception?.ToString());
			var log = text.ToString();
			_backgroundThreadRunner.RunOnBackgroundThread(() =>
			{
				try
				{
					WriteLog(log);
				}
				catch (Exception ex)
				{
					// Told on the console, not through the app's loggers: a failed write logged
					// again through this logger would fail and loop.
					new ConsoleLogger(GetType().Name).Log(LogLevel.Error, "Log not written: " + log, exception: ex);
				}
			}, nameof(WriteLog));
		}

		protected abstract void WriteLog(string log);

		/// <summary>
		/// Null or empty values add nothing, so a line can read e.g. "&lt;time&gt; [Info] [7]
		/// target=Load ms=40". A null name writes the value bare, as happens for the message.
		/// </summary>
		private static void Append(StringBuilder text, string name, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			text.Append(' ');
			if (name != null)
			{
				text.Append(name).Append('=');
			}
			text.Append(value);
		}
	}
}
