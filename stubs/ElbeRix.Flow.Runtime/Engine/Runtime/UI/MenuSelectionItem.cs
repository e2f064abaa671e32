namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class MenuSelectionItem : InputInteractionItem
	{
		public bool HasEmptyOption { get; set; }
		public bool IsOutputAcceptable { get; set; }
		public string Prompt { get; set; }
		public List<MenuRow> Rows { get; set; }
		public int SelectedIndex { get; set; }
	}
}
