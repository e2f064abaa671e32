namespace ElbeRix.Framework.Util
{
	public interface IMaybe<T>
	{
		TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none);
	}
}
