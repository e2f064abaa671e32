namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CheckListSubTask : OutputSubTask
	{
		public bool AllowAdd { get; set; }
		public IEnumerable<CheckListSubTaskErrand> Items { get; set; }
		public Task<UserWorkflowExecution> StartCheckItem(object v1, object childContextCreator, ITrinketSpace v2, CheckListSubTaskErrand model) { throw new NotImplementedException(); }
	}
}
