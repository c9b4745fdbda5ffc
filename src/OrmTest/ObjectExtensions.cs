using System.Collections.Generic;
using System.Linq;

namespace OrmTest
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// True when the value equals one of the given ones.
		/// </summary>
		public static bool In<T>(this T value, params T[] values)
		{
			return values.Contains(value, EqualityComparer<T>.Default);
		}

		public static bool NotIn<T>(this T value, params T[] values)
		{
			return !value.In(values);
		}
	}
}
