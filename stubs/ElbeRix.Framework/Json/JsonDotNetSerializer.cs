namespace ElbeRix.Framework.Json
{
	public class JsonDotNetSerializer
	{
		public T Deserialize<T>(TextReader reader) { throw new NotImplementedException(); }
		public T Deserialize<T>(Stream s) { throw new NotImplementedException(); }
		public void Serialize<T>(T value, TextWriter writer) { throw new NotImplementedException(); }
		public void Serialize<T>(T value, Stream s) { throw new NotImplementedException(); }
	}
}
