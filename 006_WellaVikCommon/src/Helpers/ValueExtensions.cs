namespace WellaVik.Common.Helpers
{
	public static class ValueExtensions
	{
		/// <summary>
		/// True when the value equals one of the given values (status.In(A, B)).
		/// </summary>
		public static bool In<T>(this T value, params T[] values)
		{
			return values.Contains(value);
		}

		public static bool NotIn<T>(this T value, params T[] values)
		{
			return !values.Contains(value);
		}
	}
}
