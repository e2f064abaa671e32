namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListPresentationItem : InteractionItem
	{
		public IEnumerable<NonSelectableListRow> AllRows { get; set; }
		public IEnumerable<ListPresentationGroupUnnamed> Groups { get; set; }
		public bool HasGroups { get; set; }
		public string Prompt { get; set; }
	}
}
