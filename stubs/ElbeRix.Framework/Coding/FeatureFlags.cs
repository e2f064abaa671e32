// Stand-in for the maker's framework: the features a Flow installation supports, and their text form.
namespace ElbeRix.Coding
{
	public static class FeatureFlags
	{
		public enum FlowFeature
		{
			IsErrorHandlingSupported,
		}

		public class FeatureSet
		{
			private readonly HashSet<FlowFeature> features;

			private FeatureSet(IEnumerable<FlowFeature> features)
			{
				this.features = new HashSet<FlowFeature>(features);
			}

			/// <summary>
			/// Every feature this build knows.
			/// </summary>
			public static FeatureSet Local { get; } = new FeatureSet(Enum.GetValues<FlowFeature>());

			public bool HasFeature(FlowFeature feature)
			{
				return features.Contains(feature);
			}

			/// <summary>
			/// Reads the text form written by ToString. Null or empty text (an installation that
			/// sends no features) gives an empty set; names this build does not know are skipped.
			/// </summary>
			public static FeatureSet Parse(string text)
			{
				var names = (text ?? "").Split(',').Select(name => name.Trim()).ToList();
				return new FeatureSet(Enum.GetValues<FlowFeature>().Where(feature => names.Contains(feature.ToString())));
			}

			public override string ToString()
			{
				return string.Join(",", features.OrderBy(feature => feature));
			}
		}
	}
}
