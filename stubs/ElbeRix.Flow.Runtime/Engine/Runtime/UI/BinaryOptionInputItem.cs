namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class BinaryOptionInputItem : InputInteractionItem
	{
		public bool IsOptionOne { get; set; }
		public bool IsOptionTwo { get; set; }
		public string OptionOneText { get; set; }
		public string OptionTwoText { get; set; }
		public bool RefuseOptionOne { get; set; }
	}
}
