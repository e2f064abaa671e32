// Stand-in for the Flow server (and the PIN-code cloud service): the command line.
using System;
using System.IO;
using System.Threading;

namespace ElbeRix.Flow.Server
{
	public static class Program
	{
		/// <summary>dotnet run --project stubs/FlowServer -- port [data-file]</summary>
		public static void Main(string[] args)
		{
			var port = 0;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: FlowServer <port> [data-file]");
				Environment.Exit(2);
			}
			var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "flow-data.json");
			using (var server = FlowServer.Start(port, dataFile))
			{
				Console.WriteLine("Flow server stand-in listening on " + server.Address);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}
}
