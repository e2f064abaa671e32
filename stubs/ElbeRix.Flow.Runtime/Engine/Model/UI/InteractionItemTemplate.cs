// Stand-in for the maker's workflow engine: the settings an item shares with every instance of its step.
namespace ElbeRix.Flow.Engine.Model.UI
{
	public class InteractionItemTemplate
	{
		/// <summary>Made from the workflow, the step and the item's place when the definition gives none.</summary>
		public Guid Identity { get; set; }
		public bool IsReadOnly { get; set; }
		public bool MultiSelect { get; set; }
	}
}
