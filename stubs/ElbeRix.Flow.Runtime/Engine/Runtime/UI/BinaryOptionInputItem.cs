// Stand-in for the maker's workflow engine: a question with two answers, of which the first may be refused.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class BinaryOptionInputItem : InputInteractionItem
	{
		public bool IsOptionOne { get; set; }
		public bool IsOptionTwo { get; set; }
		public string OptionOneText { get; set; }
		public string OptionTwoText { get; set; }

		/// <summary>Option one is shown but does not let the step be left.</summary>
		public bool RefuseOptionOne { get; set; }

		public override bool IsOutputAcceptable => IsOptionTwo || IsOptionOne && !RefuseOptionOne || !IsOptionOne && AllowEmpty;

		internal override string Output => IsOptionOne ? OptionOneText : IsOptionTwo ? OptionTwoText : null;

		internal override void Fill(string value)
		{
			IsOptionOne = value == OptionOneText;
			IsOptionTwo = value == OptionTwoText;
		}
	}
}
