namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class UserStepInstance : WorkflowStepInstance
	{
		public IReadOnlyList<UserStepExit> Exits { get; set; }
		public IEnumerable<IEnumerable<InteractionItem>> GetInteractionItems(LayoutDimension two) { throw new NotImplementedException(); }
		public bool HasSouvenir { get; set; }
		public IEnumerable<InteractionItem> InteractionItems { get; set; }
		public UserStepExit SelectedExitOrNull { get; set; }
		public UserStepSouvenir Souvenir { get; set; }
		public DateTime Timestamp { get; set; }
	}
}
