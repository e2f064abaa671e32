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
			public bool HasFeature(FeatureFlags.FlowFeature isErrorHandlingSupported) { throw new NotImplementedException(); }
			public static FeatureFlags.FeatureSet Local { get; set; }
		}
	}
}
