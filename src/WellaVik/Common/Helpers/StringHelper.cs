/*
 * Joins the values with the separator: a and b with ", " give "a, b", an empty sequence gives an
 * empty string, and null items count as empty.
 */
namespace WellaVik.Common.Helpers
{
	public static class StringHelper
	{
		public static string ToCsv(IEnumerable<string> values, string separator)
		{
			return string.Join(separator, values);
		}
	}
}
