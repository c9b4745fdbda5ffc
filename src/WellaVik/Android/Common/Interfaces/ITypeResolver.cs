namespace WellaVik.Android.Common.Interfaces
{
	using System;

	/// <summary>
	/// Maps a type name to a Type.
	/// </summary>
	public interface ITypeResolver
	{
		Type Resolve( string typeName );
	}
}
