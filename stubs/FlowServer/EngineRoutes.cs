// Stand-in for the Flow server: what the workflow engine stand-in asks the server while a job runs.
using System.Linq;

namespace ElbeRix.Flow.Server
{
	public partial class FlowServer
	{
		/// <summary>engine/FinishedCount: how many executions of the workflow have finished, for join steps.</summary>
		partial void AddEngineRoutes()
		{
			routes["engine/FinishedCount"] = r =>
			{
				SittingOf(r);
				var workflow = r.GuidArg("WORKFLOW");
				return FinishedExecutions.Count(f => f.Workflow == workflow);
			};
		}
	}
}
