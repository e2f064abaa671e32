namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class FilingAssistantUnnamed
	{
		public FileReference CreateFile(string v, Action<Stream> copyTo) { throw new NotImplementedException(); }
		public void DeleteOriginalFile(string path) { throw new NotImplementedException(); }
	}
}
