namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class ValueListEntryUnnamed
	{
		public string DisplayText { get; set; }
		public string Key { get; set; }
	}
}
