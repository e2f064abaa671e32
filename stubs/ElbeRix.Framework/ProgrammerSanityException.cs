namespace ElbeRix.Framework
{
	public class ProgrammerSanityException : Exception
	{
		public ProgrammerSanityException(string message) : base(message) { }
		public ProgrammerSanityException() { }
	}
}
