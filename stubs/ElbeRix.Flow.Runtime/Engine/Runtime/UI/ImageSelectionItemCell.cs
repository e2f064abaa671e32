namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class ImageSelectionItemCell
	{
		public bool IsSelected { get; set; }
		public string Text { get; set; }
		public string Url { get; set; }
	}
}
