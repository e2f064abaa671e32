// Stand-in for the maker's client runtime: a titled group of a menu's items.
namespace ElbeRix.Flow.Client.Runtime.Menu
{
	public class Category
	{
		internal Category(string title, IEnumerable<WorkflowMenuItem> items)
		{
			Title = title;
			Items = items;
		}

		public string Title { get; }

		public IEnumerable<WorkflowMenuItem> Items { get; }
	}
}
