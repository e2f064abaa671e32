// Stand-in for the maker's framework: makes a value that may or may not be there.
namespace ElbeRix.Framework.Util
{
	public static class Actually
	{
		public static IMaybe<T> No<T>()
		{
			return new Maybe<T>(false, default(T));
		}

		public static IMaybe<T> Yes<T>(T value)
		{
			return new Maybe<T>(true, value);
		}

		private class Maybe<T> : IMaybe<T>
		{
			private readonly bool hasValue;
			private readonly T value;

			public Maybe(bool hasValue, T value)
			{
				this.hasValue = hasValue;
				this.value = value;
			}

			public TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none)
			{
				return hasValue ? some(value) : none();
			}
		}
	}
}
