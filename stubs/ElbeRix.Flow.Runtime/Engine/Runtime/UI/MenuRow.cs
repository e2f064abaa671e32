namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class MenuRow
	{
		public string DisplayText { get; set; }
	}
}
