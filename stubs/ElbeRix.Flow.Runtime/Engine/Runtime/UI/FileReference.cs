namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FileReference
	{
		public string Name { get; set; }
		public Stream Read() { throw new NotImplementedException(); }
	}
}
