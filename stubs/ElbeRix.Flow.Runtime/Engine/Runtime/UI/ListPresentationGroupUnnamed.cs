namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListPresentationGroupUnnamed
	{
		public IEnumerable<NonSelectableListRow> Rows { get; set; }
		public string Text { get; set; }
	}
}
