namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ListSelectionItem : InputInteractionItem
	{
		public bool AutoShow { get; set; }
		public bool MultiSelect { get; set; }
		public string Prompt { get; set; }
		public ListSelectionRowsUnnamed Rows { get; set; }
	}
}
