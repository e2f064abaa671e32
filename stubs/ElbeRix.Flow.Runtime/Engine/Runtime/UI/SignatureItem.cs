namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SignatureItem : InputInteractionItem
	{
		public FilingAssistantUnnamed FilingAssistant { get; set; }
		public string Prompt { get; set; }
		public FileReference Value { get; set; }
	}
}
