namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class StepUnnamed
	{
		public Guid Identity { get; set; }
	}
}
