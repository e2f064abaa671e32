// Stand-in for the maker's client runtime: the downloaded contents of an offline data package.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Client.Runtime.Suitcases
{
	public class SuitcaseContents
	{
		double updateIntervalHours;

		public DateTime FillDate { get; set; }

		/// <summary>The package's workflow definitions, by workflow identity.</summary>
		[JsonProperty]
		internal Dictionary<Guid, string> Definitions { get; set; }

		/// <summary>Due for a new download once the package's update interval has passed since it was filled.</summary>
		public bool IsExpired => DateTime.Now >= FillDate.AddHours(updateIntervalHours);

		internal string DefinitionOrNull(Guid workflowIdentity)
		{
			return Definitions.TryGetValue(workflowIdentity, out var definition) ? definition : null;
		}

		internal SuitcaseContents WithInterval(double hours)
		{
			return new SuitcaseContents { FillDate = FillDate, Definitions = Definitions, updateIntervalHours = hours };
		}
	}
}
