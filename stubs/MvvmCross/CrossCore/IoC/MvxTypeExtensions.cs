// Stand-in for MvvmCross 3: the convention-based registration used by MvxApplication.Initialize.
namespace Cirrious.CrossCore.IoC
{
	public static class MvxTypeExtensions
	{
		public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
		{
			return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
		}

		public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
		{
			return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
		}

		/// <summary>Each implementation is built once, on first use, and serves all its interfaces.</summary>
		public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
		{
			foreach (var pair in pairs.Where(p => p.ServiceTypes.Count > 0))
			{
				Mvx.RegisterLazySingleton(pair.ServiceTypes, pair.ImplementationType);
			}
		}

		public class ServiceTypeAndImplementationTypePair
		{
			public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
			{
				ServiceTypes = serviceTypes;
				ImplementationType = implementationType;
			}

			public List<Type> ServiceTypes { get; private set; }

			public Type ImplementationType { get; private set; }
		}
	}
}
