namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ExternalAppLauncherItem : InteractionItem
	{
		public bool AllowMultipleInvokes { get; set; }
		public string AndroidUri { get; set; }
		public bool AutoRun { get; set; }
		public List<string> ExternalAppCallbackKeys { get; set; }
		public Dictionary<string, string> ExternalAppCallbackValues { get; set; }
		public ITrinketSpace ExternalAppInputTrinketSpace { get; set; }
		public bool HasRunBefore { get; set; }
		public string IconString { get; set; }
		public string IosUri { get; set; }
		public bool IsSuccess { get; set; }
		public object PostLargeText { get; set; }
		public object PostSmallText { get; set; }
		public string PreLargeText { get; set; }
		public string PreSmallText { get; set; }
		public string Title { get; set; }
		public string UwpUri { get; set; }
	}
}
