namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class VerbSubTask : SubTask
	{
		public bool CanRunSubTask { get; set; }
		public IEnumerable<string> Pills { get; set; }
	}
}
