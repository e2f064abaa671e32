namespace ElbeRix.Framework.Util
{
	public static class EnumerableExtensionsUnnamed
	{
		public static int FindIndex<T>(this IReadOnlyList<T> source, T item) { throw new NotImplementedException(); }
		public static IEnumerable<T> Flatten<T>(this IEnumerable<T> roots, Func<T, IEnumerable<T>> children) { throw new NotImplementedException(); }
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) { throw new NotImplementedException(); }
		public static T NextItemOrNull<T>(this IEnumerable<T> source, T current) where T : class { throw new NotImplementedException(); }
		public static IEnumerable<T> Yield<T>(this T item) { throw new NotImplementedException(); }
	}
}
