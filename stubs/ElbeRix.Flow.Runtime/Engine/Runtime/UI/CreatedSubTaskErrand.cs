namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CreatedSubTaskErrand
	{
		public IEnumerable<SubworkflowErrandBlurb> Blurbs { get; set; }
		public bool IsRemovable { get; set; }
		public UserWorkflowExecution Revert(object supplier, object childContextCreator) { throw new NotImplementedException(); }
		public string Text { get; set; }
	}
}
