// Stand-in for the maker's client runtime: a finished job's result, queued until the server takes it.
using Newtonsoft.Json;

namespace ElbeRix.Flow.Client.Runtime
{
	class PendingWorkflowAction : IPendingWorkflowAction
	{
		/// <summary>The execution identity of the finished job.</summary>
		public string Identifier { get; set; }

		public Guid WorkflowIdentity { get; set; }

		public string Title { get; set; }

		public string IconString { get; set; }

		public string ResultJson { get; set; }

		public PendingWorkflowActionStatus Status { get; set; }

		/// <summary>Why the server refused the result.</summary>
		public string ErrorMessage { get; set; }

		public string HelpRequestId { get; set; }

		public bool HasHelpRequest { get; set; }

		public SharedHelpRequestStatus HelpRequestStatus { get; set; }

		public string HelpRequestResponseComment { get; set; }

		[JsonIgnore]
		internal RuntimeSession Session { get; set; }

		public bool CanAskForHelp => Status == PendingWorkflowActionStatus.Error && !HasHelpRequest;

		public IEnumerable<PendingWorkflowActionPart> Parts => new[]
		{
			new PendingWorkflowActionPart(Title, Status == PendingWorkflowActionStatus.Done ? PendingWorkflowActionPartStatus.Done
				: Status == PendingWorkflowActionStatus.Error ? PendingWorkflowActionPartStatus.Error : PendingWorkflowActionPartStatus.Pending)
		};

		/// <summary>
		/// Sends the result. Refused, it stands in Error; when the server is not reached or the
		/// sitting is not active, it stays pending and the queue should wait (continueWorkflow false).
		/// </summary>
		public void Execute(out bool continueWorkflow)
		{
			var arguments = new Dictionary<string, string> { ["EXECUTION"] = Identifier, ["WORKFLOW"] = WorkflowIdentity.ToString() };
			try
			{
				Session.FlowSession.Call<string>("FinishedExecution", arguments, ResultJson);
				Status = PendingWorkflowActionStatus.Done;
				ErrorMessage = null;
			}
			catch (FlowClientUserMessageException e) when (e.IsUserError)
			{
				Status = PendingWorkflowActionStatus.Error;
				ErrorMessage = e.Message;
			}
			catch (FlowClientUserMessageException)
			{
			}
			continueWorkflow = Status != PendingWorkflowActionStatus.Pending;
		}

		public void ResetStatus()
		{
			Status = PendingWorkflowActionStatus.Pending;
		}

		public void Delete()
		{
			lock (Session.Data)
				Session.Data.PendingActions.Remove(this);
		}

		/// <summary>Sends a help request with the result to the server's administrators.</summary>
		public void AskForHelp(string comment, string errorMessage, string instanceName, string transactionName)
		{
			var request = Session.FlowSession.Call<SharedHelpRequest>("HelpRequest", null, new SharedHelpRequest
			{
				ExecutionId = Guid.Parse(Identifier),
				Workflow = WorkflowIdentity,
				WorkflowName = Title,
				TimeStamp = DateTime.Now,
				RequestComment = comment,
				ErrorMessage = errorMessage,
				InstanceName = instanceName,
				TransactionName = transactionName,
				LanguageCode = Session.LanguageCode,
				DeliverableExecution = new PackedContent(ResultJson),
			});
			HelpRequestId = request.Id;
			HasHelpRequest = true;
			HelpRequestStatus = request.Status;
		}
	}
}
