namespace ElbeRix.Framework.Communication
{
	public class RemoteResponseUnnamed : IDisposable
	{
		public Stream ResponseBody { get; set; }
		public void Dispose() { }
	}
}
