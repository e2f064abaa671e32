// Stand-in for the maker's workflow engine: a text field.
using System.Globalization;
using System.Text.RegularExpressions;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class TextInputItem : InputInteractionItem
	{
		public bool AutoTrim { get; set; }
		public bool EnableSuggestions { get; set; }
		public bool ForceEmailInput { get; set; }
		public bool ForceNumericInput { get; set; }
		public bool ForceUppercase { get; set; }
		public bool ForceUrlInput { get; set; }
		public bool Multiline { get; set; }
		public bool PasswordMask { get; set; }
		public string Value { get; set; }

		/// <summary>Empty only if allowed; otherwise a number, an e-mail address or an absolute URL where the settings ask for one.</summary>
		public override bool IsOutputAcceptable
		{
			get
			{
				var text = Value?.Trim();
				if (string.IsNullOrEmpty(text))
					return AllowEmpty;
				return (!ForceNumericInput || decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out _))
					&& (!ForceEmailInput || Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
					&& (!ForceUrlInput || Uri.TryCreate(text, UriKind.Absolute, out _));
			}
		}

		internal override string Output => AutoTrim ? Value?.Trim() : Value;

		internal override void Fill(string value) => Value = value;
	}
}
