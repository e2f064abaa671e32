namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class NonSelectableListRow
	{
		public string Hyperlink { get; set; }
		public string LargeText { get; set; }
		public string SmallText { get; set; }
		public string Style { get; set; }
	}
}
