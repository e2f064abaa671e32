// Stand-in for the maker's client runtime: a finished job's result queued for the server.
namespace ElbeRix.Flow.Client.Runtime
{
	public interface IPendingWorkflowAction
	{
		void AskForHelp(string comment, string errorMessage, string instanceName, string transactionName);
		bool CanAskForHelp { get; }
		void Delete();
		string ErrorMessage { get; }
		void Execute(out bool continueWorkflow);
		bool HasHelpRequest { get; set; }
		string HelpRequestResponseComment { get; }
		SharedHelpRequestStatus HelpRequestStatus { get; set; }
		string IconString { get; }
		string Identifier { get; }
		IEnumerable<PendingWorkflowActionPart> Parts { get; }
		void ResetStatus();
		PendingWorkflowActionStatus Status { get; }
		string Title { get; }
	}
}
