namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CheckBoxItem : InputInteractionItem
	{
		public bool IsOutputAcceptable { get; set; }
		public string Prompt { get; set; }
		public bool Value { get; set; }
	}
}
