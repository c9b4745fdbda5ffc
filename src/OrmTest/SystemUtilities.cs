/*
 * Exposes the system clock's current UTC and local time as properties.
 */
using System;

namespace OrmTest
{
	public static class SystemUtilities
	{
		public static DateTime UtcNow { get { return DateTime.UtcNow; } }

		public static DateTime Now { get { return DateTime.Now; } }
	}
}
