// Stand-in for the maker's framework: the answer to a remote call; disposing it closes its body.
namespace ElbeRix.Framework.Communication
{
	public class RemoteResponse : IDisposable
	{
		public RemoteResponse(Stream responseBody)
		{
			ResponseBody = responseBody;
		}

		public Stream ResponseBody { get; }

		public void Dispose()
		{
			ResponseBody?.Dispose();
		}
	}
}
