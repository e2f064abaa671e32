// Stand-in for MvvmCross 3: the IoC container behind Mvx.Resolve and its registration forms.
using Cirrious.CrossCore.IoC;

namespace Cirrious.CrossCore
{
	/// <summary>
	/// One container per process. A registration maps a service type to a resolver; a later
	/// registration of the same type replaces the earlier one.
	/// </summary>
	public static class Mvx
	{
		private static readonly Dictionary<Type, Func<object>> resolvers = new Dictionary<Type, Func<object>>();

		public static T Resolve<T>() where T : class
		{
			return (T)Resolve(typeof(T));
		}

		public static bool CanResolve<T>() where T : class
		{
			lock (resolvers)
			{
				return resolvers.ContainsKey(typeof(T));
			}
		}

		public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
		{
			Register(typeof(TInterface), () => instance);
		}

		public static void RegisterSingleton(Type tInterface, object theObject)
		{
			Register(tInterface, () => theObject);
		}

		/// <summary>The singleton is built on the first resolve.</summary>
		public static void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class
		{
			var lazy = new Lazy<TInterface>(constructor);
			Register(typeof(TInterface), () => lazy.Value);
		}

		public static void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
		{
			RegisterSingleton<TInterface>(() => (TInterface)IocConstruct(typeof(TType)));
		}

		/// <summary>
		/// Builds the type through the public constructor with the most parameters that can all be
		/// resolved, resolving each parameter from the container.
		/// </summary>
		public static object IocConstruct(Type type)
		{
			var constructor = type.GetConstructors()
				.OrderByDescending(c => c.GetParameters().Length)
				.FirstOrDefault(c => c.GetParameters().All(p => IsRegistered(p.ParameterType)));
			if (constructor == null)
			{
				throw new InvalidOperationException("No constructor of " + type.FullName + " can be served by the container");
			}

			return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
		}

		/// <summary>One instance, built on the first resolve, serves every given service type.</summary>
		internal static void RegisterLazySingleton(IEnumerable<Type> serviceTypes, Type implementationType)
		{
			var lazy = new Lazy<object>(() => IocConstruct(implementationType));
			foreach (var serviceType in serviceTypes)
			{
				Register(serviceType, () => lazy.Value);
			}
		}

		public static object Resolve(Type type)
		{
			Func<object> resolver;
			lock (resolvers)
			{
				if (!resolvers.TryGetValue(type, out resolver))
				{
					throw new InvalidOperationException("Nothing is registered for " + type.FullName);
				}
			}

			return resolver();
		}

		private static bool IsRegistered(Type type)
		{
			lock (resolvers)
			{
				return resolvers.ContainsKey(type);
			}
		}

		private static void Register(Type type, Func<object> resolver)
		{
			lock (resolvers)
			{
				resolvers[type] = resolver;
			}
		}
	}
}
