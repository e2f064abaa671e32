// Stand-in for the maker's framework: times a piece of work and writes the time to the debug output.
using System.Diagnostics;

namespace ElbeRix.Framework.Diagnostic
{
	public static class RootTimeMeasurement
	{
		/// <summary>
		/// Runs the work, handing it the running stopwatch as its parent measure.
		/// </summary>
		public static async Task Measure(Func<object, Task> work)
		{
			var watch = Stopwatch.StartNew();
			try
			{
				await work(watch);
			}
			finally
			{
				Debug.WriteLine($"Measured {watch.ElapsedMilliseconds} ms");
			}
		}
	}
}
