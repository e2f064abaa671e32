// Stand-in for the maker's workflow engine: one value shown on a sub-task item or a calendar day.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class SubworkflowErrandBlurb
	{
		public string Key { get; set; }
		public string Value { get; set; }

		/// <summary>Set by the view model that shows the blurb.</summary>
		public string DarkerThemeColor { get; set; }
	}
}
