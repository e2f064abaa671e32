// Stand-in for the maker's workflow engine: a labelled value; with a Name it shows the job's value of that name.
namespace ElbeRix.Flow.Engine.Runtime.UI
{
	public class RecordFieldItem : InteractionItem
	{
		public string Label { get; set; }
		public string Text { get; set; }
		public bool UseLargeFont { get; set; }

		internal override void Fill(string value) => Text = value;
	}
}
