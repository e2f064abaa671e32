// Stand-in for the maker's framework: the features a client or server has, written as a comma-separated list of names.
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
			readonly HashSet<FlowFeature> features;

			/// <summary>From the written form; names this client does not know are left out.</summary>
			public FeatureSet(string features)
			{
				this.features = new HashSet<FlowFeature>((features ?? "").Split(',')
					.Where(f => Enum.TryParse(f.Trim(), out FlowFeature _)).Select(f => (FlowFeature)Enum.Parse(typeof(FlowFeature), f.Trim())));
			}

			public bool HasFeature(FlowFeature feature)
			{
				return features.Contains(feature);
			}

			/// <summary>The features of this client: all it knows.</summary>
			public static FeatureSet Local => new FeatureSet(string.Join(",", Enum.GetNames(typeof(FlowFeature))));

			public override string ToString()
			{
				return string.Join(",", features);
			}
		}
	}
}
