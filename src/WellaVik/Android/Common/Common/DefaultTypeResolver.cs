namespace WellaVik.Android.Common.Common
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	using WellaVik.Android.Common.Interfaces;

	public class DefaultTypeResolver: ITypeResolver
	{
		private Dictionary<string, Type> _Cache = new Dictionary<string, Type>();
		public virtual Type TryGetFromCache( string typeName )
		{
			Type type;
			if( !_Cache.TryGetValue( typeName, out type ) )
			{
				return null;
			}

			return type;
		}

		public virtual void AddToCache( string typeName, Type type )
		{
			// Dictionary.Add throws if the name is already cached; Resolve only calls this after a
			// miss.
			_Cache.Add( typeName, type );
		}

		public virtual Type Resolve( string typeName )
		{
			var preresolved = TryGetFromCache( typeName );
			// TryGetFromCache returns null both for a miss and for a cached failure, so
			// ContainsKey tells them apart and a name that failed once is not scanned again.
			if( preresolved != null || _Cache.ContainsKey( typeName ) )
			{
				return preresolved;
			}

			var resolved = ResolveImplement( typeName );
			AddToCache( typeName, resolved );

			return resolved;
		}

		protected virtual Type ResolveImplement( string typeName )
		{
			var appDomain = AppDomain.CurrentDomain;
			var assemblies = appDomain.GetAssemblies();

			foreach( var assembly in assemblies )
			{
				if( AssemblyFilter( assembly ) )
				{
					var types = assembly.GetTypes();
					var filteredTypes = types.Where( z => IsMatch( z, typeName ) );
					foreach( var type in filteredTypes )
					{
						// The first match wins. With MatchShortNames on, two types that share a
						// short name resolve to whichever comes first in assembly order.
						return type;
					}
				}
			}

			return null;
		}

		protected virtual bool AssemblyFilter( Assembly assembly )
		{
			return true;
		}

		public bool MatchShortNames
		{
			get;
			set;
		}

		protected virtual bool IsMatch( Type type, string typeName )
		{
			return type.FullName == typeName || MatchShortNames && type.Name == typeName;
		}
	}
}
