namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class DatePickerItem : InputInteractionItem
	{
		public bool AllowEmpty { get; set; }
		public string Prompt { get; set; }
		public DateTime Value { get; set; }
	}
}
