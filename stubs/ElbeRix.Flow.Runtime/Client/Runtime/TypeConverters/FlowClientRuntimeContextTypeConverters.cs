namespace ElbeRix.Flow.Client.Runtime.TypeConverters
{
	public static class FlowClientRuntimeContextTypeConverters
	{
		public static object DefaultResolver { get; set; }
	}
}
