// Stand-in for the maker's workflow engine: starts another app with some of the job's values and takes back the values it returns.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ExternalAppLauncherItem : InteractionItem
	{
		public string Title { get; set; }
		public string AndroidUri { get; set; }
		public string IosUri { get; set; }
		public string UwpUri { get; set; }
		public string IconString { get; set; }
		public bool AutoRun { get; set; }
		public bool AllowMultipleInvokes { get; set; }
		public string PreLargeText { get; set; }
		public string PreSmallText { get; set; }
		public string PostLargeText { get; set; }
		public string PostSmallText { get; set; }

		/// <summary>The names of the values the app returns; each becomes the job's value of that name.</summary>
		public List<string> ExternalAppCallbackKeys { get; set; } = new List<string>();

		public Dictionary<string, string> ExternalAppCallbackValues { get; set; }

		public bool IsSuccess { get; set; }

		public bool HasRunBefore => ExternalAppCallbackValues != null;

		/// <summary>The names of the job's values the app is given.</summary>
		[JsonProperty]
		internal List<string> InputNames { get; set; } = new List<string>();

		[JsonIgnore]
		public ITrinketSpace ExternalAppInputTrinketSpace => new TrinketDictionary(Job.Values
			.Where(v => InputNames.Contains(v.Key)).ToDictionary(v => v.Key, v => (Trinket)new StringTrinket(v.Value)));

		internal override IEnumerable<KeyValuePair<string, string>> Outputs => ExternalAppCallbackValues ?? Enumerable.Empty<KeyValuePair<string, string>>();
	}
}
