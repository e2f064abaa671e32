namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ItemCreationSubTask : OutputSubTask
	{
		public IEnumerable<CreatedSubTaskErrand> Items { get; set; }
		public void RemoveSubtask(CreatedSubTaskErrand model) { throw new NotImplementedException(); }
	}
}
