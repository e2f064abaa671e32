// Stand-in for the maker's workflow engine: a way out of a user step.
namespace ElbeRix.Flow.Engine.Runtime.Step
{
	public class UserStepExit
	{
		internal UserStepExit(ExitDefinition definition)
		{
			Definition = definition;
		}

		/// <summary>Null for the exit that ends the workflow.</summary>
		internal ExitDefinition Definition { get; }

		public string Text => Definition?.Text ?? lastExitText;
		public bool IsDefault => Definition?.IsDefault ?? true;
		public bool IsAlwaysEnabled => Definition?.IsAlwaysEnabled ?? false;

		string lastExitText;

		/// <summary>The exit that a step without exits shows: it finishes the workflow.</summary>
		public static UserStepExit CreateLastExit(string text) => new UserStepExit(null) { lastExitText = text };
	}
}
