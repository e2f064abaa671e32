// Stand-in for the maker's framework: thrown where the code reaches a state it holds impossible.
namespace ElbeRix.Framework
{
	public class ProgrammerSanityException : Exception
	{
		public ProgrammerSanityException(string message) : base(message) { }
	}
}
