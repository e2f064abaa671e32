// Stand-in for the maker's workflow engine: the device's position, "latitude, longitude"; "" when it could not be had.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class LocationInputItem : InputInteractionItem
	{
		public bool AllowFailure { get; set; }

		/// <summary>What the output is when no position could be had.</summary>
		public string FailureText { get; set; }

		public string Value { get; set; }

		public override bool IsOutputAcceptable => !string.IsNullOrEmpty(Value) || AllowFailure;

		internal override string Output => string.IsNullOrEmpty(Value) ? (Value == null ? null : FailureText) : Value;
	}
}
