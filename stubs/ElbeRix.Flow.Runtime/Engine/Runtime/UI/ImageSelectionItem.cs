namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ImageSelectionItem : InputInteractionItem
	{
		public IEnumerable<ImageSelectionItemCell> Cells { get; set; }
		public string Prompt { get; set; }
		public IEnumerable<int> SelectedIndices { get; set; }
	}
}
