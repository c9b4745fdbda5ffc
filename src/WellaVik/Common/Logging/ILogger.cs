/*
 * A logging contract: a single full Log method, plus default shortcuts that forward to it with a
 * fixed severity.
 */
using System;

namespace WellaVik.Common.Logging
{
    public interface ILogger
    {
        /// <summary>
        /// Everything but severity and message is optional; a null dtm leaves the timestamp to the
        /// implementation.
        /// </summary>
        void Log (LogLevel severity, string message, DateTime? dtm=default(DateTime?),
            Exception exception = null, string target = null, object arg = null, object result = null,
            string tags = null, long? execTimeMs = default(long?), int? threadId = default(int?));

        /// <summary>
        /// Formatting runs only when args are given, so Info("{x}") logs "{x}" literally instead of
        /// throwing FormatException over the unmatched brace.
        /// </summary>
        void Info(string message, params object[] args) => Log(LogLevel.Info, args.Length == 0 ? message : string.Format(message, args));
        void Warn(string message, params object[] args) => Log(LogLevel.Warning, args.Length == 0 ? message : string.Format(message, args));
        /// <summary>
        /// Only the message and exception are passed on, so every other optional Log field keeps
        /// its default.
        /// </summary>
        void WarnException(string message, Exception ex) => Log(LogLevel.Warning, message, exception: ex);
        void ErrorException(string message, Exception ex) => Log(LogLevel.Error, message, exception: ex);
    }
}
