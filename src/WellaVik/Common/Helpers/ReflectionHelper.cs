namespace WellaVik.Common.Helpers
{
	public static class ReflectionHelper
	{
		/// <summary>The type name without namespace and without the generic arity suffix.</summary>
		public static string GetShortTypeName(Type type)
		{
			var name = type.Name;
			var tick = name.IndexOf('`');
			return tick < 0 ? name : name.Substring(0, tick);
		}
	}
}
