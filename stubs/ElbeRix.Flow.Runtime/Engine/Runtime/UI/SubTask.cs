namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SubTask : ISubTask
	{
		public string IconString { get; set; }
		public Guid Identity { get; set; }
		public UserWorkflowExecution StartNew(object value1, object childContextCreator, ITrinketSpace value2) { throw new NotImplementedException(); }
		public string Text { get; set; }
	}
}
