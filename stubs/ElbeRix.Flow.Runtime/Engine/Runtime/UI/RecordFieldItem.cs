namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class RecordFieldItem : InteractionItem
	{
		public string Label { get; set; }
		public string Text { get; set; }
		public bool UseLargeFont { get; set; }
	}
}
