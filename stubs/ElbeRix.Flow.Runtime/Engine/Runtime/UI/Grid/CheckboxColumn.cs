namespace ElbeRix.Flow.Engine.Runtime.UI.Grid
{
	public class CheckboxColumn : GridColumn
	{
	}
}
