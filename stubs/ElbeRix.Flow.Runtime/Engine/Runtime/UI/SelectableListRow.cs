namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SelectableListRow
	{
		public bool IsSelected { get; set; }
		public string LargeText { get; set; }
		public int RowIndex { get; set; }
		public string SmallText { get; set; }
		public string Style { get; set; }
	}
}
