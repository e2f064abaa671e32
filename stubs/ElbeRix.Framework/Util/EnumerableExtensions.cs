// Stand-in for the maker's framework: extensions on sequences and lists.
namespace ElbeRix.Framework.Util
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// The index of the item in the list, or -1 when it is not there.
		/// </summary>
		public static int FindIndex<T>(this IReadOnlyList<T> source, T item)
		{
			for (var i = 0; i < source.Count; i++)
				if (EqualityComparer<T>.Default.Equals(source[i], item))
					return i;
			return -1;
		}

		/// <summary>
		/// The roots and all their descendants, depth first, each parent before its children; null
		/// children count as none.
		/// </summary>
		public static IEnumerable<T> Flatten<T>(this IEnumerable<T> roots, Func<T, IEnumerable<T>> children)
		{
			foreach (var root in roots)
			{
				yield return root;
				foreach (var descendant in (children(root) ?? Enumerable.Empty<T>()).Flatten(children))
					yield return descendant;
			}
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
				action(item);
		}

		/// <summary>
		/// The item that follows current, or null when current is the last one or not there.
		/// </summary>
		public static T NextItemOrNull<T>(this IEnumerable<T> source, T current) where T : class
		{
			return source.SkipWhile(item => !Equals(item, current)).Skip(1).FirstOrDefault();
		}

		public static IEnumerable<T> Yield<T>(this T item)
		{
			yield return item;
		}
	}
}
