namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class TimePickerItem : InputInteractionItem
	{
		public bool AllowEmpty { get; set; }
		public string Prompt { get; set; }
		public string Value { get; set; }
	}
}
