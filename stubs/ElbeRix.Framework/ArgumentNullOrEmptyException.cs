// Stand-in for the maker's framework: thrown when a required string argument is null or empty.
namespace ElbeRix.Framework
{
	public class ArgumentNullOrEmptyException : ArgumentException
	{
		public ArgumentNullOrEmptyException(string message) : base(message) { }
	}
}
