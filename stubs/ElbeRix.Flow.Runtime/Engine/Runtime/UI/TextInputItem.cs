namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class TextInputItem : InputInteractionItem
	{
		public bool AllowEmpty { get; set; }
		public bool AutoTrim { get; set; }
		public bool EnableSuggestions { get; set; }
		public bool ForceEmailInput { get; set; }
		public bool ForceNumericInput { get; set; }
		public bool ForceUppercase { get; set; }
		public bool ForceUrlInput { get; set; }
		public bool Multiline { get; set; }
		public bool PasswordMask { get; set; }
		public string Prompt { get; set; }
		public string Value { get; set; }
	}
}
