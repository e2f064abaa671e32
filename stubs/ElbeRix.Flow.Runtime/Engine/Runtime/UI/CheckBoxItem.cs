// Stand-in for the maker's workflow engine: a check box, which may have to be ticked.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class CheckBoxItem : InputInteractionItem
	{
		public bool Value { get; set; }

		[JsonProperty]
		internal bool MustBeChecked { get; set; }

		public override bool IsOutputAcceptable => Value || !MustBeChecked;

		internal override string Output => Value ? "true" : "false";

		internal override void Fill(string value) => Value = value == "true";
	}
}
