// Stand-in for the phone platform: the program that starts the client and reads its commands from standard input.
using System;

namespace ElbeRix.Flow.Host
{
	public static class Program
	{
		/// <summary>ElbeRix.Flow.Host [--data folder] [--client-type Android] [--screen small|large] [--location lat,lng] [--mdm server,user]</summary>
		public static void Main(string[] args)
		{
			using (var host = FlowHost.Start(HostOptions.Parse(args)))
			{
				string line;
				while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
				{
					if (Console.IsInputRedirected)
						Console.WriteLine("> " + line);
					host.Execute(line);
				}
			}
		}
	}
}
