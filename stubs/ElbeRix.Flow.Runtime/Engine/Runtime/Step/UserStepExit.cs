namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class UserStepExit
	{
		public static UserStepExit CreateLastExit(string exitWorkflow) { throw new NotImplementedException(); }
		public bool IsAlwaysEnabled { get; set; }
		public bool IsDefault { get; set; }
		public string Text { get; set; }
	}
}
