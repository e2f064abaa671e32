namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class GridColumn
	{
		public bool IsVisible { get; set; }
		public GridColumnSize Size { get; set; }
		public GridColumnSizeMode SizeMode { get; set; }
		public string Title { get; set; }
	}
}
