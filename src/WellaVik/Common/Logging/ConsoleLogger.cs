/*
 * Writes log lines to standard output, each prefixed with the name given at construction and a
 * bracketed level tag, with no space before the message text. All methods except Log hand their
 * message to Console.WriteLine as a composite format string; Log concatenates its text instead.
 */
using WellaVik.Common.Logging;
using System;

namespace WellaVik.Common.Logging
{
    class ConsoleLogger : ILogger
    {
        string _Name;

        public ConsoleLogger(string name)
        {

            _Name = name;
        }

        public void Debug(string message, params object[] args)
        {
            // The message is a format string: {0}, {1} and so on take the args, and literal braces
            // must be doubled or formatting throws.
            Console.WriteLine("[" + _Name + "] [Debug]" + message, args);
        }

        public void Error(string message, params object[] args)
        {
            Console.WriteLine("[" + _Name + "] [Error]" + message, args);
        }

        public void ErrorException(string v, Exception ex)
        {
            // The exception is format argument 0, so it is printed only where the message contains
            // {0}.
            Console.WriteLine("[" + _Name + "] [Error]" + v,ex);
        }

        public void FatalException(string v, Exception ex)
        {
            Console.WriteLine("[" + _Name + "] [Fatal]" + v, ex);
        }

        public void Info(string eventName, params object[] args)
        {
            Console.WriteLine("[" + _Name + "] [Info]" + eventName, args);
        }

        public void Log(LogLevel severity, string message, DateTime? dtm = null, Exception exception = null, string target = null,
            object arg = null, object result = null, string tags = null, long? execTimeMs = null, int? threadId = null)
        {
            // Only severity, message and exception are used; the message is printed literally, not
            // formatted.
            Console.WriteLine("[" + _Name + "] [" + severity + "]" + message + (exception != null ? " " + exception : string.Empty));
        }

        public void Trace(string message, params object[] args)
        {
            Console.WriteLine("[" + _Name + "] [Trace]" + message, args);
        }

        public void Warn(string message, params object[] args)
        {
            Console.WriteLine("[" + _Name + "] [Warn]" + message, args);
        }

        public void WarnException(string msaage, Exception ex)
        {
            Console.WriteLine("[" + _Name + "] [Warn]" + msaage, ex);
        }
    }
}
