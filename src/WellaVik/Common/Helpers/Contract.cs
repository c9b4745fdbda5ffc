/*
 * Static guards run at the top of a method; each one returns quietly or throws. The string and
 * collection checks run the null check first, so null gives ArgumentNullException and empty gives
 * ArgumentException.
 */
using System.Collections;

namespace WellaVik.Common.Helpers
{
	/// <summary>
	/// Argument guards: each check throws an ArgumentException (or a subclass) naming the argument.
	/// </summary>
	public static class Contract
	{
		public static class Requires
		{
			public static void NotNull(object value, string paramName, string message = null)
			{
				// Without a message, the exception keeps the framework's default text.
				if (value == null)
					throw message == null ? new ArgumentNullException(paramName) : new ArgumentNullException(paramName, message);
			}

			public static void NotNullOrEmpty(string value, string paramName)
			{
				NotNull(value, paramName);
				if (value.Length == 0)
					throw new ArgumentException("Value cannot be empty.", paramName);
			}

			public static void NotNullOrEmpty(IEnumerable value, string paramName)
			{
				NotNull(value, paramName);
				// Only the first item is requested, so a lazy sequence is not walked in full.
				if (!value.GetEnumerator().MoveNext())
					throw new ArgumentException("Collection cannot be empty.", paramName);
			}

			public static void True(bool condition, string message)
			{
				if (!condition)
					throw new ArgumentException(message);
			}
		}
	}
}
