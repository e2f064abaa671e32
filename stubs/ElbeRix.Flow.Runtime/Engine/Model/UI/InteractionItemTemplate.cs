namespace ElbeRix.Flow.Engine.Model.UI
{
	public class InteractionItemTemplate
	{
		public Guid Identity { get; set; }
		public bool IsReadOnly { get; set; }
		public bool MultiSelect { get; set; }
	}
}
