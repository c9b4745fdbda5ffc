/*
 * Base for loggers that share one serializer. FormatObjectValue uses it to turn logged arguments
 * and results into text, and subclasses supply Log.
 */
using System.Globalization;
using WellaVik.Common.Interfaces;

namespace WellaVik.Common.Logging
{
	public abstract class P2cLoggerBase : ILogger
	{
		protected readonly ISerializer _serializer;

		protected P2cLoggerBase(ISerializer serializer)
		{
			_serializer = serializer ?? throw new ArgumentNullException(nameof(serializer));
		}

		public abstract void Log(LogLevel severity, string message, DateTime? dtm = null, Exception exception = null, string target = null,
			object arg = null, object result = null, string tags = null, long? execTimeMs = null, int? threadId = null);

		/// <summary>
		/// Text of a logged argument or result: simple values as they are, others serialized.
		/// </summary>
		public string FormatObjectValue(object value)
		{
			// Case order matters: a value that implements ICustomLoggerArgSerializable uses its
			// own form even when it is also IFormattable.
			switch (value)
			{
				case null:
					return null;
				case ICustomLoggerArgSerializable custom:
					return custom.Serialize(_serializer);
				case string _:
				case Enum _:
				case IFormattable _:
					// The invariant culture keeps numbers the same on every device, e.g. 1.5
					// rather than 1,5.
					return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			try
			{
				return _serializer.Serialize(value);
			}
			catch (Exception ex)
			{
				// A failed serialization gives the type name and the error message instead of
				// throwing out of logging.
				return value.GetType().Name + " (not serializable: " + ex.Message + ")";
			}
		}
	}
}
