using System.Reflection;

namespace WellaVik.Common.Ioc
{
	/// <summary>
	/// The app's container. Registrations may come at any time (the screen manager only exists once
	/// the activity does). Get builds the implementation by its widest public constructor: a
	/// parameter that the passed arg fits takes the arg, a registered type is resolved, anything
	/// else comes as its default value or null.
	/// </summary>
	public static class IocHelper
	{
		private static readonly Dictionary<Type, Func<object, object>> _Registrations = new Dictionary<Type, Func<object, object>>();

		public static void Register<TService, TImplementation>(bool singleton = true) where TImplementation : TService
		{
			Register(typeof(TService), typeof(TImplementation), singleton);
		}

		/// <summary>
		/// Non-generic form, for types found by reflection (internal handlers).
		/// </summary>
		public static void Register(Type service, Type implementation, bool singleton = true)
		{
			if (!service.IsAssignableFrom(implementation)) throw new ArgumentException(implementation + " is no " + service);
			if (!singleton)
			{
				Set(service, arg => Build(implementation, arg));
				return;
			}
			var instance = new Lazy<object>(() => Build(implementation, null));
			Set(service, arg => instance.Value);
		}

		public static void RegisterInstance<T>(T instance)
		{
			Set(typeof(T), arg => instance);
		}

		/// <summary>
		/// A concrete type under its own name, new on each Get unless singleton (view models, handlers).
		/// </summary>
		public static void RegisterType<T>(bool singleton = false) where T : class
		{
			Register(typeof(T), typeof(T), singleton);
		}

		/// <summary>
		/// Null when the type is an unregistered interface or abstract class; an unregistered concrete
		/// class is built anew.
		/// </summary>
		public static T Get<T>(object arg = null)
		{
			return (T)Get(typeof(T), arg);
		}

		public static object Get(Type type, object arg)
		{
			Func<object, object> factory;
			lock (_Registrations)
			{
				_Registrations.TryGetValue(type, out factory);
			}
			if (factory != null)
			{
				return factory(arg);
			}
			return type.IsAbstract || type.IsInterface || type.IsValueType ? null : Build(type, arg);
		}

		private static bool IsRegistered(Type type)
		{
			lock (_Registrations)
			{
				return _Registrations.ContainsKey(type);
			}
		}

		private static void Set(Type service, Func<object, object> factory)
		{
			lock (_Registrations)
			{
				_Registrations[service] = factory;
			}
		}

		private static object Build(Type type, object arg)
		{
			var constructor = type.GetConstructors().OrderByDescending(x => x.GetParameters().Length).FirstOrDefault()
				?? throw new InvalidOperationException(type + " has no public constructor");
			var argUsed = false;
			var values = constructor.GetParameters().Select(p =>
			{
				if (!argUsed && arg != null && p.ParameterType.IsInstanceOfType(arg))
				{
					argUsed = true;
					return arg;
				}
				if (IsRegistered(p.ParameterType))
				{
					return Get(p.ParameterType, null);
				}
				if (p.HasDefaultValue)
				{
					return p.DefaultValue;
				}
				return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
			}).ToArray();
			try
			{
				return constructor.Invoke(values);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}
	}
}
