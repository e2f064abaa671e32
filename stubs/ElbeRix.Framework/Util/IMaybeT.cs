// Stand-in for the maker's framework: a value that may or may not be there.
namespace ElbeRix.Framework.Util
{
	public interface IMaybe<T>
	{
		TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none);
	}
}
