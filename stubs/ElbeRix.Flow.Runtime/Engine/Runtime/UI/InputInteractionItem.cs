// Stand-in for the maker's workflow engine: an item the user fills in.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class InputInteractionItem : InteractionItem
	{
		public string Prompt { get; set; }

		/// <summary>The step can be left with the item empty.</summary>
		public bool AllowEmpty { get; set; }

		/// <summary>Whether the value meets the item's settings, so that the step can be left.</summary>
		public virtual bool IsOutputAcceptable => true;
	}
}
