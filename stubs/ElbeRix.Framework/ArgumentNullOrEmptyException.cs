namespace ElbeRix.Framework
{
	public class ArgumentNullOrEmptyException : Exception
	{
		public ArgumentNullOrEmptyException(string message) : base(message) { }
		public ArgumentNullOrEmptyException() { }
	}
}
