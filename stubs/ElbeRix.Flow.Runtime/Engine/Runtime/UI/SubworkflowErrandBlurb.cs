namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SubworkflowErrandBlurb
	{
		public string DarkerThemeColor { get; set; }
	}
}
