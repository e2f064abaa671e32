namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class WorkflowMenuItem
	{
		public bool IsVisible { get; set; }
	}
}
