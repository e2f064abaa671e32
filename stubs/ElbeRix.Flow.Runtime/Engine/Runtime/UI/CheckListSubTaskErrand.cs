namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CheckListSubTaskErrand
	{
		public IEnumerable<SubworkflowErrandBlurb> Blurbs { get; set; }
		public bool IsCompleted { get; set; }
		public Guid ItemId { get; set; }
		public string Text { get; set; }
	}
}
